using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Responses;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    /// <summary>
    /// Contract for fetching tours and moving them through accept, update, finish and undo.
    /// </summary>
    public interface ITourRestService
    {
        /// <summary>
        /// Gets all tours for a the user.
        /// </summary>
        Task<ICollection<Tour>> GetToursAsync(ReadOnlyUser user, Guid vehicleId);

        /// <summary>
        /// Gets a tour by id
        /// </summary>
        /// <param name="id">The id.</param>
        Task<Tour> GetTourAsync(Guid id);

        /// <summary>
        /// Change the status of the tour to Accepted.
        /// </summary>
        /// <returns>Returns true if the operation succeeded</returns>
        /// <param name="tourId">The id.</param>
        Task<bool> AcceptTour(Guid tourId, Guid userId, Guid vehicleId);

        /// <summary>
        /// Returns a response object where the other status changes return only a success flag.
        /// </summary>
        Task<TourFinishedResponse> FinishTour(Guid tourId, Guid UserId, string message);

        /// <summary>
        /// Takes no vehicle, unlike AcceptTour.
        /// </summary>
        Task<bool> UndoTour(Guid tourId, Guid userId);

        /// <summary>
        /// Sends the update to the backend.
        /// </summary>
        /// <param name="update">The update.</param>
        /// <returns>whether the update request was received succesfully</returns>
        Task<bool> SendUpdateAsync(TourUpdate update);
    }
}
