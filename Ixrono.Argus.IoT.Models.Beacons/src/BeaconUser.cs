/*
 * Carries the username of a report's user, which may be null.
 */
namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconUser
    {
        public string Username { get; set; }
    }
}
