/*
 * Main screen with a two-page swiper of tour lists, accepted tours first and open tours second,
 * each hosted by ToursFragment with its own child view model. The current page stays in step with
 * the view model's SelectedTabIndex in both directions: swipes write it through PageSelected, and
 * the binding moves the pager. Saved view and fragment state is dropped on creation, so the pages
 * are always rebuilt fresh.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Fragments;
using Ixrono.Argus.App.Plugins;

namespace Ixrono.Argus.App.Droid.Views
{
	[Android.App.Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class MainView : CompatViewBase<MainViewModel>
	{
		private ViewPager _viewPager;

		public MainView() : base(Resource.Layout.view_main)
		{
		}

		public int SelectedTabIndex
		{
			// Reads 0 before CreateTabs has found the pager, or when the layout has none.
			get => _viewPager?.CurrentItem ?? 0;
			set
			{
				// Skipping an unchanged index means a value that came from a swipe and returns
				// through the binding does not scroll the pager again.
				if (_viewPager?.CurrentItem == value)
				{
					return;
				}

				_viewPager?.SetCurrentItem(value, true);
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			// Prevents a crash when restoring the saved view and fragment state
			bundle?.Remove("android:viewHierarchyState");
			bundle?.Remove("android:fragments");

			// Base creation sets the layout and runs DoBind, so the binding exists before
			// CreateTabs assigns _viewPager. The null checks in SelectedTabIndex cover that gap.
			base.OnCreate(bundle);

			CreateTabs();
		}

		protected override void DoBind()
		{
			base.DoBind();

			using (var set = this.CreateBindingSet<MainView, MainViewModel>())
			{
				set.Bind(this).For(v => v.SelectedTabIndex).To(vm => vm.SelectedTabIndex);
			}
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			var allowedPermissions = GetGrantedPermissions(permissions, grantResults);
			Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(allowedPermissions, requestCode);
		}

		private void CreateTabs()
		{
			_viewPager = FindViewById<ViewPager>(Resource.Id.fragment_mytour_viewPager);
			if (_viewPager != null)
			{
				// List order sets page order, and the tab headers at indexes 0 and 1 below assume
				// accepted tours first and open tours second.
				var tours = new List<FragmentInfo>
				{
					new FragmentInfo {FragmentType = typeof(ToursFragment), Title = ViewModel.AcceptedToursViewModel.Title, ViewModel = ViewModel.AcceptedToursViewModel},
					new FragmentInfo {FragmentType = typeof(ToursFragment), Title = ViewModel.OpenToursViewModel.Title, ViewModel = ViewModel.OpenToursViewModel}
				};

				_viewPager.Adapter = new ToursFragmentAdapter(SupportFragmentManager, tours);
				_viewPager.PageSelected += (sender, e) => ViewModel.SelectedTabIndex = e.Position;
			}

			// Custom tab view to handle alignment, title and font/colors
			var tabs = FindViewById<TabLayout>(Resource.Id.fragment_mytour_tabs); 
			// Setting up with the pager rebuilds the tabs from the adapter, so custom tab views
			// can only be attached after this call.
			tabs?.SetupWithViewPager(_viewPager);
			tabs?.GetTabAt(0).SetCustomView(GetTabLayout("MyTours".TranslateToUpper(), Resource.Drawable.ic_action_accepted_tours));
			tabs?.GetTabAt(1).SetCustomView(GetTabLayout("AllTours".TranslateToUpper(), Resource.Drawable.ic_action_open_tours)); 
		}

		private View GetTabLayout(string title, int icon)
		{
			// The view is inflated with no parent. Missing icon or title views are skipped, and
			// the partly filled view is still returned.
			var tabView = LayoutInflater.From(this)?.Inflate(Resource.Layout.tab_header_view, null);
			tabView?.FindViewById<ImageView>(Resource.Id.tabIcon)?.SetImageResource(icon);
			var textView = (TextView)tabView?.FindViewById(Resource.Id.tabTitle);
			if (textView != null)
			{
				textView.Text = title;
			}

			return tabView;
		}
	}
}
