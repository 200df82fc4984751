/*
 * Launcher activity shown first with the splash theme; NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;

namespace Ixrono.Argus.App.Droid
{
    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(0)
        {
        }
    }
}
