/*
 * Mutable pair of latitude and longitude; the constructor takes latitude first.
 */
namespace Ixrono.Argus.Models
{
    public class Coordinate
    {
        public Coordinate(double lat, double lon)
        {
            Latitude = lat;
            Longitude = lon;
        }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
