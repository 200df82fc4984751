/*
 * Wraps two import endpoints: looking up an imported task from a scanned code with a GET, and
 * turning a list of task ids into a tour with a POST. Both build the URL by appending a route to
 * the inherited Environment prefix. Both catch exceptions, log them together with their inputs and
 * return null. A caller therefore sees null for network errors, server rejections and empty
 * results alike.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using Ixrono.Services.Models;
using RestSharp;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class ImportRestService : BaseRestService, IImportRestService
    {
        public async Task<ImportedTask> FindTaskFromScan(string scanCode)
        {
            try
            {
                var parameters = new Dictionary<string, object>
                {
                    { Constraints.ScanCode, scanCode }
                };

                // The scan code goes to the GET helper in the parameters dictionary under the
                // Constraints.ScanCode key.
                var results = await HttpGet<ResultContainer<ImportedTask>>($"{Environment}{Routes.ImportSearchScan}", parameters);

                // A container with Ok false and one with no Result are both reported as null.
                if (!results.Ok || results.Result == null)
                    return null;

                return results.Result;
            }
            catch (Exception ex)
            {
                LogException("Error in FindTaskFromScan", ex, new { scanCode });
                return null;
            }
        }

        public async Task<TasksToTourResponse> CreateTourFromTasks(List<Guid> taskIds, Guid userId, Guid vehicleId, bool autoAccept)
        {
            try
            {
                var request = new TasksToTourRequest
                {
                    TaskIds = taskIds,
                    UserId = userId,
                    VehicleId = vehicleId,
                    AutoAccept = autoAccept
                };

                var results = await HttpPost<TasksToTourRequest, ResultContainer<TasksToTourResponse>>($"{Environment}{Routes.ImportTasksToTour}", request);

                // Only the HTTP-level success flag is tested here; the container's Result is
                // returned as it came back.
                return results.IsSuccessful ? results.Data.Result : null;
            }
            catch (Exception ex)
            {
                LogException("Error in CreateTourFromTasks", ex, new { taskIds, userId, vehicleId, autoAccept });
                return null;
            }
        }
    }
}
