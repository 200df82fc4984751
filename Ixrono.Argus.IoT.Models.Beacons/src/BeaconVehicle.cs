/*
 * Identifies a report's vehicle by code and license plate, both possibly null.
 */
namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconVehicle
    {
        public string Code { get; set; }
        public string LicensePlate { get; set; }
    }
}
