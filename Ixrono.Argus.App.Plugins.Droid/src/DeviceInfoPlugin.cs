/*
 * Exposes device facts to shared code: location availability, Bluetooth state, language, a
 * formatted Android ID and the OS version. Services come from the MvvmCross IoC container, and the
 * current top activity provides the Android context. GpsEnabled asks the IAppInfoPlugin for the
 * background-location permission before checking providers. The LocationManager and the device ID
 * are cached in fields after the first successful lookup.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Android.Net.Wifi;
using AndroidX.Core.Content;
using Java.Util;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Ixrono.Argus.App.Core.Services.Interfaces;
using System.Text;
using System.Text.RegularExpressions;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class DeviceInfoPlugin : IDeviceInfoPlugin
    {
        /// <summary>
        /// Holds the formatted ID. It stays empty until a non-empty Android ID has been read, so
        /// each read retries until then.
        /// </summary>
        private string _deviceId = "";

        private LocationManager _locationManager;
        protected LocationManager LocationManager
        {
            get
            {
                // The manager is cached only when found. A null result, such as when there is no
                // current activity, is looked up again on the next read.
                if (_locationManager == null)
                {
                    var currentActivity = Mvx.IoCProvider
                        .Resolve<IMvxAndroidCurrentTopActivity>()?.Activity;

                    _locationManager = (LocationManager) currentActivity
                        ?.GetSystemService(Context.LocationService);
                }

                return _locationManager;
            }
        }

        public bool GpsEnabled
        {
            get
            {
                try
                {
                    if (LocationManager == null)
                    {
                        return false;
                    }

                    var appInfoPlugin = Mvx.IoCProvider.Resolve<IAppInfoPlugin>();
                    bool permission = appInfoPlugin.HasPermission(Permission.LocationBackground);

                    // True only with background location permission (fine location below Q) and
                    // with either the GPS or the network provider enabled.
                    return permission
                           && (LocationManager.IsProviderEnabled(LocationManager.GpsProvider) ||
                               LocationManager.IsProviderEnabled(LocationManager.NetworkProvider));
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public async Task<bool> BluetoothEnabled()
        {
            // Delegates to the IBLEService in the container.
            return await Mvx.IoCProvider.Resolve<IBLEService>().IsBluetoothEnabled();
        }

        public string Language
        {
            get
            {
                return Locale.Default.Language;
            }
        }

        public string DeviceId
        {
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(_deviceId))
                    {
                        return _deviceId;
                    }

                    var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                    var androidId = Android.Provider.Settings.Secure.GetString(
                        activity.ContentResolver,
                        Android.Provider.Settings.Secure.AndroidId);
                    if (!string.IsNullOrEmpty(androidId))
                    {
                        // Puts a colon after every two characters (and after an odd last one), then the
                        // trailing colon is cut, e.g. "a1b2c3" becomes "A1:B2:C3" and "a1b2c" "A1:B2:C".
                        _deviceId = Regex.Replace(androidId, ".{1,2}", "$0:").ToUpperInvariant();
                        // Removes the trailing colon that the replace step leaves after the last
                        // group.
                        _deviceId = _deviceId.Substring(0, _deviceId.Length - 1);
                    }
                    return _deviceId;
                }
                catch
                {
                    // This fallback returns the raw, unformatted Android ID and does not cache it.
                    // If that lookup also fails, "ERROR" is returned.
                    try
                    {
                        var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                        // Return the key anyway if there is a problem
                        return Android.Provider.Settings.Secure.GetString(
                            activity.ContentResolver,
                            Android.Provider.Settings.Secure.AndroidId);
                    }
                    catch
                    {
                        return "ERROR";
                    }
                }
            }
        }

        public string OSVersion
        {
            get
            {
                try
                {
                    // Combines the release string and the SdkInt value. Only if building the
                    // string throws does it fall back to plain "Android".
                    return $"Android {Android.OS.Build.VERSION.Release} SDK{Android.OS.Build.VERSION.SdkInt}";
                }
                catch
                {
                    return "Android";
                }
            }
        }
    }
}
