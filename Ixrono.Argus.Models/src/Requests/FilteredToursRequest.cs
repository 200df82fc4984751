/*
 * Tour filter with optional start and end date ranges, an active-only flag, and optional control
 * tower and selected tour ids on top of paging.
 */
using System;

namespace Ixrono.Argus.Models.Requests
{
    public class FilteredToursRequest : FilteredResourcesRequest
    {
        public DateTime? StartDateFrom { get; set; }
        public DateTime? StartDateTo { get; set; }
        public DateTime? EndDateFrom { get; set; }
        public DateTime? EndDateTo { get; set; }
        public bool OnlyActiveTours { get; set; }
        public Guid? ControlTowerFilter { get; set; }
        public Guid? SelectedTour { get; set; }
    }
}
