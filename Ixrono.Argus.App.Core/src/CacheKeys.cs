/*
 * String names used as cache keys for stored future locations and the next activity's location.
 */
namespace Ixrono.Argus.App.Core
{
    public static class CacheKeys
    {
        public const string FutureLocations = "FutureLocations";
        public const string NextActivityLocation = "NextActivityLocation";
    }
}
