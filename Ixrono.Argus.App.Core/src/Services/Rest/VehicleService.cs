/*
 * Loads the vehicle list from the vehicles route of the current environment. It returns null when
 * no response comes back or when the call throws, and logs the exception in that case.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using LogLevel = Ixrono.Argus.Models.Enums.LogLevel;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    /// <summary>
    /// Loads the vehicle list; every failure gives null.
    /// </summary>
    public class VehicleService : BaseRestService, IVehicleService
    {
        public async Task<ICollection<Vehicle>> GetVehiclesAsync()
        {
            try
            {
                var vehiclesResponse = await HttpGet<VehiclesResponse>($"{Environment}{Routes.Vehicles}");

                // A missing response gives null rather than an empty collection, so callers must
                // test for null.
                return vehiclesResponse?.Vehicles;
            }
            catch (Exception e)
            {
                // The log call is awaited before null is returned.
                await LogException("Error in GetVehiclesAsync", e);
                return null;
            }
        }
    }
}
