/*
 * Asks about tours by id, with optional user and vehicle ids and a location.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class TrafficInfoForTourRequest
    {
        public List<Guid> TourIds { get; set; }
        public Guid? UserId { get; set; }
        public Guid? VehicleId { get; set; }
        public Location Location { get; set; }
    }
}
