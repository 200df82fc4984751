/*
 * Shows the Ecmr confirmation layout as a bottom-anchored sheet over a transparent theme, keeping
 * the screen on while it is open.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(Theme = "@style/Theme.TransparentFull", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class EcmrConfirmView : CompatViewBase<EcmrConfirmViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// InitView and DoBind have already run inside base.OnCreate before this layout exists,
			// so view lookups in them would find none of its views.
			SetContentView(Resource.Layout.activity_ecmrconfirm);
			Window.AddFlags(WindowManagerFlags.KeepScreenOn);
			OverridePendingTransition(Resource.Animation.fast_slide_in_bottom, Resource.Animation.fast_slide_out_top);
			Window.Attributes.Gravity = GravityFlags.Bottom;
		}
	}
}
