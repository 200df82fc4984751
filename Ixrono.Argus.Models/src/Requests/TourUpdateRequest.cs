/*
 * Tour update query with an optional start timestamp, an optional update type filter and a tour
 * id.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models.Requests
{
    public class TourUpdateRequest : OwnerDataResourcesRequest
    {
        public DateTime? FromTimestamp { get; set; }
        public TourUpdateType? FilterOnType { get; set; }
        public string TourId { get; set; }
    }
}
