/*
 * Declares one asynchronous call returning a list of TrafficInformation for the tour described by
 * a TrafficInfoForTourRequest.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface ITrafficInfoRestService
    {
        Task<List<TrafficInformation>> GetTrafficInfo(TrafficInfoForTourRequest request);
    }
}
