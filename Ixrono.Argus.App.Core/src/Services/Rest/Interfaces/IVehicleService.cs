using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    /// <summary>
    /// Contract for fetching the vehicles a driver can pick.
    /// </summary>
    public interface IVehicleService
    {
        /// <summary>
        /// Gets all vehicles from the BackEnd.
        /// </summary>
        /// <returns>The vehicles.</returns>
        Task<ICollection<Vehicle>> GetVehiclesAsync();
    }
}
