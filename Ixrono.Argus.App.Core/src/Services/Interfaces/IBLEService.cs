/*
 * Contract that receives GPS locations and reports whether a list of tours needs Bluetooth and
 * whether Bluetooth is enabled. It starts asynchronously and stops synchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IBLEService
    {
        void GpsUpdate(Location location);
        
        bool IsBluetoothRequired(List<Tour> tours);
        
        Task<bool> IsBluetoothEnabled();
        
        Task Start();
        
        void Stop();
    }
}
