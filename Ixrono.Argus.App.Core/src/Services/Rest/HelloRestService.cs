/*
 * Handles the sign-in calls: checking a username and password, a reachability check without
 * credentials, and a hello call that sends vehicle and device details. Credentials are written to
 * RestConfig before the calls, and each method turns failures into false or null.
 */
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models.Responses;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class HelloRestService : BaseRestService, IHelloRestService
    {
        public async Task<bool> SimpleHelloAsync(string username, string password)
        {
            try
            {
                // The credentials stay set even when authentication fails, and later requests
                // through RestConfig use them.
                RestConfig.Credentials = new NetworkCredential(username, password);
                var result = await HttpGet<HelloResponse>(Environment + Routes.SimpleHello);
                return result?.IsAuthenticated ?? false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        public async Task<bool> HiAsync()
        {
            try
            {
                // Clearing credentials makes HttpPost and HttpPut return null until credentials
                // are set again.
                RestConfig.Credentials = null;
                return await HttpGet(Environment + Routes.Hi);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// A 401 yields a response with IsAuthenticated false. Any other failure, including missing
        /// credentials on the username lookup, yields null.
        /// </summary>
        public async Task<HelloResponse> HelloAsync(string vehicleCode)
        {
            try
            {
                var parameters = new Dictionary<string, object>
                {
                    { Constraints.Username, RestConfig.Credentials.UserName },
                    { Constraints.VehicleCode, vehicleCode },
                    { Constraints.DeviceId, _deviceInfo.DeviceId },
                    { Constraints.OsVersion, _deviceInfo.OSVersion },
                    { Constraints.AppVersion, _appInfo.AppVersion }
                };

                var response = await HttpGet<HelloResponse>(Environment + Routes.Hello, parameters);

                return response;
            }
            catch (UnauthorizedAccessException)
            {
                return new HelloResponse() { IsAuthenticated = false };
            }
            catch
            {
                return null;
            }
        }
    }
}
