/*
 * Fetches traffic information for a set of tours by posting the request and unwrapping the result
 * container. When there is no request, no tour ids, no body, a container with Ok false, or an
 * exception, the result is a fresh empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class TrafficInfoRestService : BaseRestService, ITrafficInfoRestService
    {
        public async Task<List<TrafficInformation>> GetTrafficInfo(TrafficInfoForTourRequest request)
        {
            var defaultValue = new List<TrafficInformation>();

            // A null request or an empty tour list returns at once without a network call.
            if (request == null || request.TourIds.Count == 0)
                return defaultValue;

            try
            {
                var result = await HttpPostWithoutBase<TrafficInfoForTourRequest, ResultContainer<List<TrafficInformation>>>($"{Environment}{Routes.TrafficInfo}", request);

                // Gives an empty list when the body is missing or Ok is false, and otherwise the
                // container's Result.
                return result?.Data == null ? defaultValue : result.Data.Ok ? result.Data.Result : defaultValue;
            }
            catch (Exception)
            {
                // Exceptions are swallowed without logging.
                return defaultValue;
            }
        }
    }
}
