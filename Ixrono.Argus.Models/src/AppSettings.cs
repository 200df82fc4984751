/*
 * Switches and values that control app behaviour. Some properties carry the TLAdminConfigurable
 * attribute and the others do not, so adding or removing that marker changes which group a setting
 * belongs to.
 */
using Ixrono.Argus.Models.Attributes;

namespace Ixrono.Argus.Models
{
    public class AppSettings
    {
        [TLAdminConfigurable] public bool TaskSequenceMandatory { get; set; }

        [TLAdminConfigurable] public bool ShowToursByPlannedVehicle { get; set; }

        public bool RealisedQuantityMandatory { get; set; }

        [TLAdminConfigurable] public bool InfoLoggingEnabled { get; set; }

        public bool ShowToursAcceptedByOthers { get; set; }

        public bool CheckActivitiesOnFinishTour { get; set; }

        /// <summary>
        /// Has no initial value, so it stays null until it is set.
        /// </summary>
        public string DateTimeFormat { get; set; }

        public bool EnableFollowMeToggle { get; set; }

        public bool HideAddTaskButton { get; set; }

        [TLAdminConfigurable] public bool EnableNavigationOnAddress { get; set; }

        public bool ForceFilteredTours { get; set; }

        [TLAdminConfigurable] public string CargoTypeLabelScanning { get; set; }

        /// <summary>
        /// The only property here with an initializer: it is 6 hours unless set otherwise, while
        /// every other property starts at false or null.
        /// </summary>
        [TLAdminConfigurable] public int AcceptTourWindowInHours { get; set; } = 6;
    }
}
