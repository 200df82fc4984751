/*
 * Sends a list of beacon reports and answers success as a boolean task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.IoT.Models.Beacons;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IBeaconRestService
    {
        Task<bool> SaveBeaconReports(List<BeaconReport> beaconReports);
    }
}
