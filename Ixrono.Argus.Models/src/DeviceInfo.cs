/*
 * Identifies a user's device by its id and the app version running on it.
 */
namespace Ixrono.Argus.Models
{
    public class DeviceInfo
    {
        public string Username { get; set; }
        public string DeviceId { get; set; }
        public string AppVersion { get; set; }
    }
}
