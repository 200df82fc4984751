/*
 * Groups one report's tour, user, vehicle, beacon list and location, each a reference that stays
 * null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconReport
    {
        public string Id { get; set; }
        public BeaconTour Tour { get; set; }
        public BeaconUser User { get; set; }
        public BeaconVehicle Vehicle { get; set; }
        public List<BeaconData> Beacons { get; set; }
        public BeaconLocation Location { get; set; }
        /// <summary>
        /// Timestamp is a value type, so an unset one reads as DateTime.MinValue.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public string CarrierCode { get; set; }
        public string ShipperCode { get; set; }
    }
}
