/*
 * Order filter adding optional start date bounds, flags and a date filter option to the base
 * paging fields.
 */
using System;
using Newtonsoft.Json;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models.Requests
{
    public class FilteredOrdersRequest : FilteredResourcesRequest
    {
        public DateTime? StartDateFrom { get; set; }
        public DateTime? StartDateTo { get; set; }

        /// <summary>
        /// JsonIgnore keeps GetAll out of JSON in both directions, so it can only be set in code.
        /// </summary>
        [JsonIgnore]
        public bool GetAll { get; set; }

        public bool ToBeReleasedOnly { get; set; } = false;

        public bool UnclusteredOnly { get; set; } = false;

        public OrderDateFilterOption DateFilterOption { get; set; } = OrderDateFilterOption.All;
    }
}
