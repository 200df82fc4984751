/*
 * Transparent, slide-in list of message sub-options, with a translated header and a cancel button
 * bound to the view model's cancel command.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Bindings;
using Ixrono.Argus.App.Droid.Controls;
using AndroidX.AppCompat.App;


namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(Theme = "@style/Theme.TransparentFull", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class UserMessageSubOptionsListView : CompatViewBase<UserMessageSubOptionsListViewModel>
	{
		private TextView _headerLabel;
		private ButtonEx _cancelButton;

		public UserMessageSubOptionsListView() : base(Resource.Layout.notification_messagesuboptions)
		{
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			this.Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
			// Entry slides in from the bottom. The layout was already set by the base, because the
			// constructor passed its id.
			this.OverridePendingTransition(Resource.Animation.fast_slide_in_bottom, Resource.Animation.fast_slide_out_top);
		}

		protected override void InitView()
		{
			// Both views must exist in the layout, since their text is set below without null
			// checks.
			_headerLabel = FindViewById<TextView>(Resource.Id.tvSuboptionsHeader);
			_cancelButton = FindViewById<ButtonEx>(Resource.Id.btnCancel);

			_headerLabel.Text = "ChooseAnItem".Translate();
			_cancelButton.Text = "Cancel".Translate();
		}

		protected override void DoBind()
		{
			// This runs after InitView, which is what gives _cancelButton a value before the
			// binding uses it.
			using (var set = this.CreateBindingSet<UserMessageSubOptionsListView, UserMessageSubOptionsListViewModel>())
			{
				set.Bind(_cancelButton).For(v => v.BindClickEx()).To(vm => vm.CancelCommand);
			}
		}
	}
}
