/*
 * Tour snapshot with identifying fields, optional dates and an ordered sequence of ActivityCompare
 * items.
 */
using System;
using System.Linq;

namespace Ixrono.Argus.Models.Comparison
{
    public class TourCompare
    {
        public string TourId { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? StartDate { get; set; }
        public string PlannedVehicleNumber { get; set; }
        public string RouteNumber { get; set; }
        /// <summary>
        /// If this holds a LINQ OrderBy result, each enumeration re-runs the sort over its source.
        /// </summary>
        public IOrderedEnumerable<ActivityCompare> Activities { get; set; }
    }
}
