/*
 * Declares asynchronous import calls: looking up an ImportedTask from a scanned code, and building
 * a tour from chosen task ids for a user and vehicle.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Responses;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IImportRestService
    {
        Task<ImportedTask> FindTaskFromScan(string scanCode);

        Task<TasksToTourResponse> CreateTourFromTasks(List<Guid> taskIds, Guid userId, Guid vehicleId, bool autoAccept);
    }
}
