/*
 * Fixed storage key strings in lower camel case, separate from the constant names.
 */
namespace Ixrono.Argus.App.Core.Services
{
    public static class StorageKeys
    {
        /// <summary>
        /// Renaming a constant keeps its value. Editing a value means data stored under the old
        /// string can no longer be reached through that constant.
        /// </summary>
        public const string Environment = "environment";
        public const string User = "user";
        public const string Vehicle = "vehicle";
        public const string Settings = "settings";
        public const string TourUpdates = "tourUpdates";
        public const string BeaconReports = "beaconReports";
        public const string TourSessionUpdates = "tourSessionUpdates";
        public const string ControlTowers = "controlTowers";
        public const string FollowMe = "followMe";
        public const string FollowMeUpdates = "followMeUdates";
        public const string LastUpdated = "lastUpdated";
        public const string EulaAccepted = "eulaAccepted";
    }
}
