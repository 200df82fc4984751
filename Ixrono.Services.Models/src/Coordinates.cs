using System;

namespace Ixrono.Services.Models
{
    public class Coordinates
    {
        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public override string ToString()
        {
            return $"lat: {Latitude:N5} | lon: {Longitude:N5}";
        }

        public override bool Equals(object other)
        {
            var coordinates = other as Coordinates;
            if (coordinates == null)
            {
                return false;
            }
            // Each axis must differ by less than 0.00005, half a unit of the fifth decimal shown
            // by ToString. For example, latitudes 52.00001 and 52.00004 match, while a gap of
            // exactly 0.00005 does not.
            return Math.Abs(coordinates.Latitude - Latitude) < .00005 && Math.Abs(coordinates.Longitude - Longitude) < .00005;
        }

        public override int GetHashCode()
        {
            // Equals matches coordinates that lie within a tolerance of each other, so any hash of
            // their values would split equal ones; all coordinates share one hash code.
            return 0;
        }
    }
}
