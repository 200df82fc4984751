/*
 * Sends new cargo through the base request queue, so true means the cargo was stored for sending,
 * not that the server accepted it.
 */
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using System;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class CargoRestService : BaseRestService, ICargoRestService
    {
        public async Task<bool> AddCargo(Cargo cargo)
        {
            try
            {
                return await HttpPostToQueue(Environment + Routes.AddCargo, cargo);
            }
            catch (Exception e)
            {
                await LogException("Error in AddCargo", e, cargo);
                return false;
            }
        }
    }
}
