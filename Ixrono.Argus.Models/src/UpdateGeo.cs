/*
 * Holds one timestamped position sample with speed and an optional bearing; TourWithMeasurements
 * keeps a list of these.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class UpdateGeo
    {
        public DateTime TimeStamp { get; set; }

        public double Speed { get; set; }

        public double? Bearing { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
