/*
 * Holds the tour identifiers of a report; an unset Id is Guid.Empty.
 */
using System;

namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconTour
    {
        public Guid Id { get; set; }
        public string NextActivityId { get; set; }
        public string TourId { get; set; }
    }
}
