/*
 * Declares device facts: a GPS flag, an asynchronous Bluetooth check, and device id, OS version
 * and language strings.
 */
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Plugins
{
    public interface IDeviceInfoPlugin
    {
        bool GpsEnabled { get; }
        Task<bool> BluetoothEnabled();
        string DeviceId { get; }
        string OSVersion { get; }
        string Language { get; }
    }
}
