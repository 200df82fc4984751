/*
 * Adds one Cargo and returns a boolean task.
 */
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface ICargoRestService
    {
        Task<bool> AddCargo(Cargo cargo);
    }
}
