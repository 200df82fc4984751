/*
 * Settings for each control tower, split into two classes. The base class holds the GPS update
 * time and the filtered-tours flag. The derived class adds feature switches, proof-of-delivery
 * options, dynamic fields, standard user messages, BLE scan parameters, version requirements per
 * platform and traffic-info bounds. ControlTowerApp and ControlTowerDefinition both refer to the
 * derived class.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ControlTowerSettingsBase
    {
        public int GpsUpdateTime { get; set; }
        public bool OnlyAllowFilteredTours { get; set; }
    }
    
    public class ControlTowerSettings : ControlTowerSettingsBase
    {
        public bool OnlyToursWithPlannedVehicle { get; set; }

        public bool EnableProofOfDelivery { get; set; }
        
        public bool DisableTasks { get; set; }

        public bool EnableNavigation { get; set; }
        public int SequenceManipulation { get; set; }
        /// <summary>
        /// These three lists are not created here and may be null.
        /// </summary>
        public List<ProofOfDelivery> ProofOfDeliveries { get; set; }
        public List<DynamicField> DynamicFields { get; set; }
        public List<UserMessageStandard> UserMessagesStandard { get; set; }
        public bool UseBlockTimes { get; set; }
        public bool SplitShipmentsOnActivities { get; set; }
        public bool AlwaysShowTourId { get; set; }
        public int MaxDifferenceInMinutesForIsMutated { get; set; }
        public bool UseRouteNumberAsPlannedVehicle { get; set; }
        public string PhoneNumber { get; set; }
        public int DocumentExpirationInDays { get; set; }
        public bool EnableUserMessages { get; set; }
        public bool BleEnabled { get; set; }
        public string BleFilter { get; set; }
        public int BleScanPeriodInSecondsDriving { get; set; }
        public int BleScanPeriodInSecondsAtStop { get; set; }
        /// <summary>
        /// The RSSI minimums are nullable, so each one can be left unset, separately for driving
        /// and for time at a stop.
        /// </summary>
        public int? BleRssiMinimumRangeDriving { get; set; }
        public int? BleRssiMinimumRangeAtStop { get; set; }
        public bool DisableUserMessageNotifications { get; set; }
        /// <summary>
        /// Version requirements are plain strings, one mandatory and one recommended for each
        /// platform.
        /// </summary>
        public string MandatoryVersionAndroid { get; set; }
        public string RecommendedVersionAndroid { get; set; }
        public string MandatoryVersionIOS { get; set; }
        public string RecommendedVersionIOS { get; set; }
        public bool OnlyUseStopAndRouteMessagesAsPriority { get; set; }
        public bool HideScanValueForCargoScanning { get; set; }
        public string SignOnGlassText { get; set; }
        /// <summary>
        /// The traffic-info bounds are nullable, while AppConfiguration holds a separate non-null
        /// interval in seconds.
        /// </summary>
        public int? TrafficInfoIntervalMinimum { get; set; }
        public int? TrafficInfoIntervalMaximum { get; set; }
        /// <summary>
        /// This is a string, not a boolean flag.
        /// </summary>
        public string ShowTemperatureAtCargo { get; set; }
    }
}
