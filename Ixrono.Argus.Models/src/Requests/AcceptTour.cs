/*
 * FinishTour fields plus a vehicle id; inherits its constructor-set timestamp.
 */
using Ixrono.Argus.Models.Interfaces;
using System;

namespace Ixrono.Argus.Models.Requests
{
    public class AcceptTour : FinishTour
    {
        public Guid VehicleId { get; set; }
    }
}
