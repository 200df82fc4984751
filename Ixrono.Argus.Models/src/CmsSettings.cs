/*
 * Planning-side settings: invoicing type, default stop duration and cluster start time, tour id
 * and PDF options, tour window hour ranges, import status, and flags for scanning and address
 * handling.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Attributes;
using Ixrono.Argus.Models.Enums;
using System;

namespace Ixrono.Argus.Models
{
    public class CmsSettings
    {
        /// <summary>
        /// Passes through JSON as an enum name using StringEnumConverter, and ImportModuleStatus
        /// does the same.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public InvoiceType TypeOfInvoicing { get; set; }

        /// <summary>
        /// Unless set, each stop defaults to 10 minutes and clusters default to a start time of
        /// 08:00.
        /// </summary>
        public int StopDurationInMinutes { get; set; } = 10;

        public TimeSpan DefaultStartTimeForClusters { get; set; } = new TimeSpan(8, 0, 0);

        public bool UseClusterNameForTourId { get; set; } = false;

        public bool ReverseClusterOrderListOnPdf { get; set; } = false;

        /// <summary>
        /// The three window-range values are nullable, so an unset value is distinct from zero.
        /// </summary>
        [TLAdminConfigurable] public int? TourWindowRangeStartMinHours { get; set; }

        [TLAdminConfigurable] public int? TourWindowRangeStartMaxHours { get; set; }

        [TLAdminConfigurable] public int? TourWindowRangeEndHours { get; set; }
        public bool AddDateSuffixToImportedTourId { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ImportModuleStatus ImportModuleStatus { get; set; }
        public bool MandatoryScanCargo { get; set; }
        public bool IncludeStartEndAsTourStops { get; set; }

        public bool ReplaceAddressWithGeocodeResult { get; set; }

        [TLAdminConfigurable] public bool CustomerCanActivateEcmrProcess { get; set; }
    }
}
