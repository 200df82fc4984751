/*
 * Imported-task query with shipper and carrier filters, an optional start timestamp, two opt-in
 * flags defaulting to false, and an optional TaskFilter.
 */
using System;
using Newtonsoft.Json;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models.Requests
{
    public class ImportedTaskRequest : OwnerDataResourcesRequest
    {
        public DateTime? FromTimestamp { get; set; }
        public bool OnlyWithDeliveryStatus { get; set; }
        public bool CheckForTourUpdates { get; set; } = false;
        public bool IncludeCmsLink { get; set; } = false;
        public TaskFilter? DateFilter { get; set; }
    }
}
