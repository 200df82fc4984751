/*
 * Yes/no dialog shown as a transparent activity that slides in from the bottom and plays an exit
 * animation when back is pressed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(Theme = "@style/Theme.TransparentFull", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class YesNoDialogView : CompatViewBase<YesNoDialogViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.activity_yesnodialog);
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			OverridePendingTransition(Resource.Animation.fast_slide_in_bottom, Resource.Animation.fast_slide_out_top);
		}

		public override void OnBackPressed()
		{
			// The base version lets the view model handle the press first. The exit animation is
			// set after that call returns.
			base.OnBackPressed();
			OverridePendingTransition(Resource.Animation.fast_slide_out_top, Resource.Animation.fast_slide_out_bottom);
		}
	}
}
