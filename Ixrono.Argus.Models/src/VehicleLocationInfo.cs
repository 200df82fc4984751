/*
 * Flat record of a vehicle's last known position with its user, tour, carrier and contact details.
 */
using Newtonsoft.Json;
using System;

namespace Ixrono.Argus.Models
{
    public class VehicleLocationInfo
    {
        public Guid? UserId { get; set; }
        public string Username { get; set; }
        public string PlannedVehicleNumber { get; set; }
        public string CarrierName { get; set; }
        public string TourId { get; set; }
        /// <summary>
        /// Planned times and LastUpdateTime are strings, so any formatting or parsing happens
        /// outside this class.
        /// </summary>
        public string PlannedStart { get; set; }
        public string PlannedEnd { get; set; }
        /// <summary>
        /// Coordinates, speed and bearing are nullable and stay null when no value is set.
        /// </summary>
        public double? Lat { get; set; }
        public double? Lng { get; set; }
        public double? Speed { get; set; }
        public double? Bearing { get; set; }
        public string LastUpdateTime { get; set; }
        public Guid? ControlTowerId { get; set; }

        public string LicensePlate { get; set; }
        public string VehicleType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
    }
}
