/*
 * Receives raw Android location callbacks and throttles them to at most about one per second of
 * elapsed realtime. Each accepted reading has its speed scaled from m/s to km/h and is handed to
 * the LocationUpdateReceived callback. When info logging is enabled in the app settings, every
 * callback is logged, including those the throttle drops.
 */
using Android.OS;
using Android.Runtime;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class LocationListener : Android.App.Activity, Android.Locations.ILocationListener
    {
        #region Constants
        /// <summary>
        /// Just under one second in nanoseconds, compared against Location.ElapsedRealtimeNanos.
        /// </summary>
        private const long MinimumTimeBetweenUpdatesInNs = 999999999;
        #endregion

        #region Variables
        private long _lastUpdateTimeElapsed;

        private readonly ILogRestService _logRestService = MvvmCross.Mvx.IoCProvider.Resolve<ILogRestService>();
        #endregion

        #region Properties
        public Action<Ixrono.Argus.Models.Location> LocationUpdateReceived { get; set; }
        #endregion

        public LocationListener() { }

        /// <summary>
        /// Used by the Xamarin runtime when it wraps an existing Java object.
        /// </summary>
        public LocationListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }


        #region Methods
        public void OnLocationChanged(Android.Locations.Location location)
        {
            if (location == null) return;

            if (MvvmCross.Mvx.IoCProvider.Resolve<IApplicationSettings>().AppSettings.InfoLoggingEnabled)
            {
                var dateTime = DateTimeOffset.FromUnixTimeMilliseconds(location.Time);
                _logRestService.LogInfo($"GeoLocation update received at UTC time: {dateTime}");
            }

            // A reading passes only if it comes more than 999,999,999 ns after the last one that
            // passed. After one at 5,000,000,000, a reading at 5,900,000,000 is dropped and one at
            // 6,000,000,000 passes. The first comparison is against 0, and the time does not
            // advance while no callback is set.
            if (LocationUpdateReceived != null && location.ElapsedRealtimeNanos > _lastUpdateTimeElapsed + MinimumTimeBetweenUpdatesInNs)
            {
                _lastUpdateTimeElapsed = location.ElapsedRealtimeNanos;

                var speedKmh = location.Speed * 3.6f;

                var loc = new Ixrono.Argus.Models.Location(location.Latitude, location.Longitude)
                {
                    Speed = speedKmh,
                    Bearing = location.Bearing,
                };

                LocationUpdateReceived.Invoke(loc);

                FormattableString msg = $"GeoLocation update passed to plugin (Speed: {loc.Speed}, Bearing: {loc.Bearing}, Latitude: {loc.Latitude}, Longitude: {loc.Longitude})";
                // Invariant culture keeps dots as decimal separators whatever the device locale.
                _logRestService.LogInfo(msg.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void OnProviderDisabled(string provider) { }

        public void OnProviderEnabled(string provider) { }

        public void OnStatusChanged(string provider, Android.Locations.Availability status, Bundle extras) { }
        #endregion
    }
}
