/*
 * Hands URLs and phone numbers to other apps by starting intents from the current top activity.
 * Each method returns true once the intent is started. It returns false if anything throws, such
 * as when no app handles the intent.
 */
using Android.Content;
using Android.Net;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Ixrono.Argus.App.Core.Extensions;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class OpenExternalPlugin : IOpenExternalPlugin
    {
        private const string PhoneSchema = "tel:";

        public bool ShowWebPage(string url)
        {
            try
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                var intent = new Intent(Intent.ActionView);

                intent.SetData(Uri.Parse(url));
                currentActivity.StartActivity(intent);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool CallPhoneNumber(string phoneNumber)
        {
            try
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                var intent = new Intent(Intent.ActionDial);

                // ActionDial opens the dialer with the number filled in but does not place the
                // call. The number is appended to "tel:" unchanged.
                intent.SetData(Uri.Parse(PhoneSchema + phoneNumber));
                currentActivity.StartActivity(intent);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only the Android URL is used; iosUrl is ignored here.
        /// </summary>
        public bool ShowInStore(string droidUrl, string iosUrl)
        {
            // A URL that IsEmpty reports as empty returns false without trying to start anything.
            if (droidUrl.IsEmpty())
            {
                return false;
            }

            try
            {
                var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                var intent = new Intent(Intent.ActionView);

                intent.SetData(Uri.Parse(droidUrl));
                currentActivity.StartActivity(intent);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
