using Android.App;
using Android.Content;
using Android.Locations;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Localization;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using System;

namespace Ixrono.Argus.App.Plugins.Droid
{
    /// <summary>
    /// Plugin that listens directly on the system LocationManager, using GPS when enabled and
    /// otherwise the network provider.
    /// </summary>
    public class GeoLocationLegacyPlugin : IGeoLocationPlugin
    {
        #region Properties
        private LocationListener _locationListener;
        private LocationManager _locationManager;
        public bool Started { get; private set; }
        public event Action<Ixrono.Argus.Models.Location> LocationUpdate;
        public int UpdateTimeMs { get; private set; }

        /// <summary>
        /// Created lazily from the current top activity and reset to null in Stop, so a later Start
        /// fetches a fresh manager.
        /// </summary>
        protected LocationManager LocationManager
        {
            get
            {
                if (_locationManager == null)
                {
                    // We need to use the owner activity of the View or Fragment that registered to this service
                    Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                    // We use location probers from the specific LocationManager instance
                    _locationManager = (LocationManager)activity.GetSystemService(Context.LocationService);
                }

                return _locationManager;
            }
        }

        /// <summary>
        /// Falls back to GPS when neither provider is enabled, so a provider name is always
        /// returned.
        /// </summary>
        public string Provider
        {
            get
            {
                if (LocationManager == null)
                    return LocationManager.GpsProvider;
                return LocationManager.IsProviderEnabled(LocationManager.GpsProvider)
                       ? LocationManager.GpsProvider
                       : LocationManager.IsProviderEnabled(LocationManager.NetworkProvider)
                         ? LocationManager.NetworkProvider
                         : LocationManager.GpsProvider;
            }
        }
        #endregion

        #region CoreLocationPlugin implementation
        /// <summary>
        /// Calling Start again while started is a no-op; a different interval takes effect only
        /// after Stop.
        /// </summary>
        public void Start(int updateTimeMs)
        {
            if (Started)
            {
                return;
            }

            UpdateTimeMs = updateTimeMs;

            // We need to use the owner activity of the View or Fragment that registered to this service
            Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            var logRestService = Mvx.IoCProvider.Resolve<ILogRestService>();

            // A failed permission check is only logged and start continues; only an explicit
            // non-granted result aborts.
            try
            {
                // Check whether we have an ACCESS_FINE_LOCATION permission
                // Note: CheckSelfPermission raises an NPE when calling from a Service and ignores permissions... Therefore are only able to do if when it is a Actvity.
                if (activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted)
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
                // Readings go through NotifyLocationUpdate, so handlers subscribed to LocationUpdate
                // after Start receive them too.
                _locationListener = new LocationListener() { LocationUpdateReceived = NotifyLocationUpdate };
                // A distance threshold of 0 requests updates by time only; the listener still
                // throttles to one per second.
                LocationManager.RequestLocationUpdates(Provider, updateTimeMs, 0, _locationListener);

                logRestService.LogInfo("Succesfully requested location updates for " + Provider);

                Started = true;
            }
            catch (Exception ex)
            {
                logRestService.LogError("LocationListener could not be started: " + ex.Message);

                // Stop releases whatever was created before the failure and leaves Started false.
                Stop();
            }
        }

        /// <summary>
        /// Cleanup failures are swallowed so Started is always reset.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (_locationManager != null)
                {
                    _locationManager.RemoveUpdates(_locationListener);
                    _locationManager.Dispose();
                    _locationManager = null;
                }

                if (_locationListener != null)
                {
                    _locationListener.Dispose();
                    _locationListener = null;
                }
            }
            catch { }

            Started = false;
        }

        public Ixrono.Argus.Models.Location GetLastKnownLocation()
        {
            try
            {
                // First try getting location from GPS
                var location = LocationManager.GetLastKnownLocation(LocationManager.GpsProvider) ?? LocationManager.GetLastKnownLocation(LocationManager.NetworkProvider);
                if (location == null) return null;

                var speedKmh = location.Speed * 3.6f;
                return new Ixrono.Argus.Models.Location(location.Latitude, location.Longitude) { Speed = speedKmh, Bearing = location.Bearing };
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
