/*
 * Null coordinates mean no position, while unset Speed and Bearing read as zero.
 */
namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconLocation
    {
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public int Speed { get; set; }
        public int Bearing { get; set; }
    }
}
