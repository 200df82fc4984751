/*
 * Popup activity for adding cargo. It is shown over a transparent theme, anchored to the bottom of
 * the window, grows in from the bottom and keeps the screen on.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
    /// <summary>
    /// Because the activity handles orientation and screen size changes itself, it is not recreated
    /// on rotation.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/Theme.TransparentFull")]
    public class AddCargoView : CompatViewBase<AddCargoViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.AddCargoPopupView);
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            OverridePendingTransition(Resource.Animation.abc_grow_fade_in_from_bottom, Resource.Animation.abc_fade_out);
            Window.Attributes.Gravity = GravityFlags.Bottom;
        }
    }
}
