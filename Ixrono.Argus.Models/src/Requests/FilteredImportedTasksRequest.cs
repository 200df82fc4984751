/*
 * Paging and search filter for imported tasks, plus an optional start timestamp.
 */
using System;

namespace Ixrono.Argus.Models.Requests
{
    public class FilteredImportedTasksRequest : FilteredResourcesRequest
    {
        public DateTime? FromTimestamp { get; set; }
        public bool OnlyWithDeliveryStatus { get; set; }
    }
}
