/*
 * Shared base for the app's MvvmCross activities. When a layout id was given, creation sets the
 * layout and toolbar. It then wires the menu button, tells the view model it was created, records
 * a mapping from the view model type to this activity, and runs InitView then DoBind. The language
 * is captured at construction and checked on each resume, and a change restarts the screen. Back
 * presses are offered to the view model first.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Extensions;
using Ixrono.Argus.App.Droid.Interfaces;
using Ixrono.Argus.Models;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Ixrono.Argus.App.Droid.Views
{
	public abstract class CompatViewBase<TViewModel> : MvxAppCompatActivity<TViewModel>, ISlidingMenuActivity, View.IOnClickListener
		where TViewModel : class, IViewModel, MvvmCross.ViewModels.IMvxViewModel
	{
		/// <summary>
		/// The configuration changes a screen handles itself instead of being recreated.
		/// </summary>
		protected const ConfigChanges DefaultConfigSettings = ConfigChanges.Orientation | ConfigChanges.ScreenSize;

		/// <summary>
		/// Holds the language current when this instance was built. It is null when the text
		/// service or its language is absent, which turns off the restart check in OnResume.
		/// </summary>
		private readonly Language _language;

		protected CompatViewBase() =>
			_language = Mvx.IoCProvider.Resolve<TextProviderService>()?.CurrentLanguage;

		/// <summary>
		/// Views passing a layout id get content, toolbar and keep-screen-on from LoadMenu. Views
		/// using the parameterless constructor must set their own content after base.OnCreate.
		/// </summary>
		protected CompatViewBase(int viewResourceId) : this() =>
			ViewResourceId = viewResourceId;

		#region SlidingMenu Members

		public Toolbar Toolbar { get; set; }
		public DrawerLayout DrawerLayout { get; set; }
		public ActionBarDrawerToggle DrawerToggle { get; set; }
		protected int? ViewResourceId { get; set; }

		#endregion

		public new TViewModel ViewModel => base.ViewModel;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// LoadMenu must come first, because InitView and DoBind look up views that exist only
			// once the layout is set.
			LoadMenu();

			ViewModel?.OnCreate();
			Setup.AddViewModelMapping<TViewModel>(this);
			InitView();
			DoBind();
		}

		protected override void OnDestroy()
		{
			Setup.RemoveViewModelMapping<TViewModel>();
			base.OnDestroy();
		}

		protected virtual void InitView() { }

		protected virtual void DoBind()
		{
		}

		protected void LoadMenu()
		{
			if (ViewResourceId.HasValue)
			{
				SetContentView(ViewResourceId.Value);

				Window?.AddFlags(WindowManagerFlags.KeepScreenOn);

				var toolBar = FindViewById<Toolbar>(Resource.Id.toolBar);
				SetSupportActionBar(toolBar);

				// This is an exact type match, so only MainView itself, not a subclass of it, gets
				// the menu content setup.
				if (GetType() == typeof(MainView))
				{
					this.SetMenuContentView(ViewResourceId.Value);
				}
			}

			var menu = FindViewById<ImageButton>(Resource.Id.menu);

			if (menu != null)
			{
				// The menu button only closes a drawer that is open, and does so 200 ms later.
				// Opening is done by OnClick(View).
				menu.Click += (sender, e) =>
				{
					if (DrawerLayout == null || !DrawerLayout.IsDrawerOpen((int) GravityFlags.Start) || Looper.MainLooper == null)
					{
						return;
					}

					new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() => DrawerLayout?.CloseDrawer((int)GravityFlags.Start)), 200);
				};
			}
		}

		public void OnClick(View v) =>
			DrawerLayout?.OpenDrawer((int)GravityFlags.Start);

		protected override void OnResume()
		{
			// If the language changed since construction, this activity type is relaunched with a
			// fresh intent carrying none of this one's extras, and this instance finishes.
			// Execution still continues into the resume calls below.
			if (_language != null && _language != Mvx.IoCProvider.Resolve<TextProviderService>().CurrentLanguage)
			{
				StartActivity(new Intent(this, GetType()));
				Finish();
			}

			// Base resume runs even when the view model's resume throws; the exception then goes on
			// to the platform.
			try
			{
				ViewModel?.OnResume();
			}
			finally
			{
				base.OnResume();
			}
		}

		public override async void OnBackPressed()
		{
			// The view model returns true when it handled the press, and only a false result lets
			// the platform go back. With no view model, the press does nothing.
			var handleResult = ViewModel != null && !await ViewModel.OnBackPressed();
			if (handleResult)
			{
				base.OnBackPressed();
			}
		} 

		/// <summary>
		/// Pairs the two arrays by index and keeps the names whose result is Granted. For example,
		/// ["a","b"] with [Granted, Denied] gives ["a"]. grantResults must be at least as long as
		/// permissions.
		/// </summary>
		protected IEnumerable<string> GetGrantedPermissions(string[] permissions, Permission[] grantResults)
		{
			var result = new List<string>();

			for (var i = 0; i < permissions.Length; i++)
			{
				var permission = permissions[i];
				var grantResult = grantResults[i];

				if (grantResult == Permission.Granted)
					result.Add(permission);
			}

			return result;
		}

		private void OnClick(object sender, System.EventArgs e)
		{
			if (DrawerLayout == null || !DrawerLayout.IsDrawerOpen((int) GravityFlags.Start) || Looper.MainLooper == null)
			{
				return;
			}

			new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() => DrawerLayout?.CloseDrawer((int)GravityFlags.Start)), 200);
		}
	}

	/// <summary>
	/// Details activity for the Ecmr view model, with the same window settings as
	/// ActivityDetailsView. All behaviour comes from ActivityBaseDetailsView.
	/// </summary>
	[Activity(WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class EcmrActivityDetailsView : ActivityBaseDetailsView<EcmrActivityDetailsViewModel>
	{
	}
}
