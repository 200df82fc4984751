/*
 * Posts a batch of beacon reports and returns the server's boolean answer. Unlike the other
 * services shown, it builds the URL from the injected IRestConfig's Environment and uses the
 * non-base POST helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services.Rest;
using Ixrono.Argus.IoT.Models.Beacons;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public class BeaconRestService : BaseRestService, IBeaconRestService
    {
        private readonly IRestConfig _restConfig;

        public BeaconRestService(IRestConfig restConfig)
        {
            _restConfig = restConfig;
        }

        public async Task<bool> SaveBeaconReports(List<BeaconReport> beaconReports)
        {
            try
            {
                var response = await HttpPostWithoutBase<List<BeaconReport>, ResultContainer<bool>>(_restConfig.Environment + Routes.BeaconReport, beaconReports);

                return response.Data.Result;
            }
            catch (Exception)
            {
                // Any exception, including one from reading a missing response body, yields false
                // without logging, so a failed upload looks the same as a rejected one.
                return false;
            }
        }
    }
}
