/*
 * Declares a location source that starts with a millisecond update interval, raises
 * LocationUpdate, stops, and reports its last known Location.
 */
using Ixrono.Argus.Models;
using System;

namespace Ixrono.Argus.App.Plugins
{
    public interface IGeoLocationPlugin
    {
        bool Started { get; }

        int UpdateTimeMs { get; }

        event Action<Location> LocationUpdate;

        void Start(int updateTimeMs);

        void Stop();

        Location GetLastKnownLocation();

        void NotifyLocationUpdate(Location location);
    }
}
