namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A GPS position as the device reports it, with its speed and bearing.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Speed { get; set; }

        public double Bearing { get; set; }
    }
}
