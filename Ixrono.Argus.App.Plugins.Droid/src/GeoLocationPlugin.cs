/*
 * Starts Android location tracking by launching LocationService after a permission check, and
 * exposes the readings that service produces. Start records the update interval, which
 * LocationService reads back through the IGeoLocationPlugin registered in the container. Started
 * and GetLastKnownLocation read the shared IMvxLocationWatcher that LocationService runs, so they
 * report the service's watcher and not state kept here. Readings reach subscribers when the
 * service calls NotifyLocationUpdate, which raises LocationUpdate.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Localization;
using MvvmCross.Plugin.Location;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using System;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class GeoLocationPlugin : IGeoLocationPlugin
    {
        #region Properties
        /// <summary>
        /// Kept so Stop can stop the same service component that Start launched.
        /// </summary>
        private Intent _currentLocationIntent;
        public int UpdateTimeMs { get; private set; }
        /// <summary>
        /// True only while the container's location watcher runs, which LocationService starts; a
        /// null watcher counts as not started.
        /// </summary>
        public bool Started => Mvx.IoCProvider.Resolve<IMvxLocationWatcher>()?.Started ?? false;
        public event Action<Ixrono.Argus.Models.Location> LocationUpdate;
        #endregion

        #region CoreLocationPlugin implementation
        public void Start(int updateTimeMs)
        {
            // A second Start while tracking runs does nothing, so UpdateTimeMs keeps its first
            // value.
            if (Started)
            {
                return;
            }

            Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            ILogRestService logRestService = Mvx.IoCProvider.Resolve<ILogRestService>();

            // Start gives up only when both fine and background location report Denied; if the
            // check itself throws, the exception is logged and the service is started anyway.
            try
            {
                // Check whether we have an ACCESS_FINE_LOCATION or ACCESS_BACKGROUND_LOCATION permission
                // Note: CheckSelfPermission raises an NPE when calling from a Service and ignores permissions... Therefore are only able to do if when it is a Actvity.
                if (activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Denied
                    && activity.CheckSelfPermission(Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Denied)
                {
                    // The user has not yet granted us the permission.  We cannot perform our task.
                    // Please be sure your application requests this permission at the appropriate time!
                    logRestService.LogError("The user has not granted access for the location, the location could not be tracked");
                    return;
                }
            }
            catch (Exception ex)
            {
                // CheckSelfPermission not available... I'm perfoming the check to to mistakes into account.
                logRestService.LogError("LocationUpdater CheckSelfPermission not available on this device: " + ex.Message);
            }

            try
            {
                // Set before the service starts, because LocationService reads this value when it
                // configures the watcher and its watchdog timer.
                UpdateTimeMs = updateTimeMs;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    _currentLocationIntent = new Intent(activity, typeof(LocationService));
                    activity.StartForegroundService(_currentLocationIntent);
                }
                else
                {
                    _currentLocationIntent = new Intent(activity, typeof(LocationService));
                    activity.StartService(_currentLocationIntent);
                }

                logRestService.LogInfo("Successfully requested location updates for FusedLocationApi");
            }
            catch (Exception ex)
            {
                logRestService.LogError("LocationListener could not be started: " + ex.Message);

                Stop();
            }
        }

        public void Stop()
        {
            try
            {
                // If the top activity is missing or Start never built an intent, nothing is
                // stopped, and any exception is swallowed.
                var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>()?.Activity;
                if (this._currentLocationIntent != null && activity != null)
                {
                    activity.StopService(_currentLocationIntent);
                }
            }
            catch
            {

            }
        }

        public Ixrono.Argus.Models.Location GetLastKnownLocation()
        {
            try
            {
                var locationWatcher = Mvx.IoCProvider.Resolve<IMvxLocationWatcher>();
                if (!locationWatcher.Started)
                {
                    return null;
                }

                MvxCoordinates location;
                // A reading is used only when its accuracy is under 50. The current location is
                // preferred, so with current accuracy 80 and last seen 20 the last seen one is
                // returned. A null accuracy fails the lifted comparison.
                if (locationWatcher.CurrentLocation?.Coordinates != null && locationWatcher.CurrentLocation?.Coordinates.Accuracy < 50)
                {
                    location = locationWatcher.CurrentLocation.Coordinates;
                }
                else if (locationWatcher.LastSeenLocation?.Coordinates != null && locationWatcher.LastSeenLocation?.Coordinates.Accuracy < 50)
                {
                    location = locationWatcher.LastSeenLocation.Coordinates;
                }
                else
                {
                    return null;
                }

                // Speed is multiplied by 3.6, so 10 gives 36; a null speed stays null and becomes
                // 0 below, as does a null heading.
                var speedKmh = location.Speed * 3.6;
                return new Ixrono.Argus.Models.Location(location.Latitude, location.Longitude) { Speed = speedKmh ?? 0f, Bearing = location.Heading ?? 0f };
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogRestService>().LogError("Error in GetLastKnownLocation. Message: " + ex.Message + " | StackTrace: " + ex.StackTrace);
            }

            return null;
        }

        public void NotifyLocationUpdate(Ixrono.Argus.Models.Location location)
        {
            LocationUpdate?.Invoke(location);
        }

        #endregion
    }
}
