/*
 * Import payload pairing a list of planning tours with planning locations.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class PlanningImportRequest
    {
        public List<PlanningTour> Tours { get; set; }
        public List<PlanningLocation> Locations { get; set; }
    }
}
