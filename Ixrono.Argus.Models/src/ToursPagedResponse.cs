/*
 * A page of tours with measurements and a total count.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ToursPagedResponse
    {
        public List<TourWithMeasurements> Tours { get; set; }
        public int TotalCount { get; set; }
    }
}
