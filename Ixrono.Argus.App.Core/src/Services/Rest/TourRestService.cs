/*
 * Client for the tour endpoints: fetching a user's tours for a vehicle, fetching one tour by id,
 * accepting, finishing and undoing a tour, and posting tour updates. The two reads go through the
 * inherited HttpGetWithRetry helper, while the writes make a single POST each. Every method except
 * FinishTour catches exceptions, logs them with their inputs and returns null or false. FinishTour
 * has no handler, so its exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class TourRestService : BaseRestService, ITourRestService
    {
        public async Task<ICollection<Tour>> GetToursAsync(ReadOnlyUser user, Guid vehicleId)
        {
            try
            {
                // The current local time is sent with each request, so no two requests carry
                // identical parameters.
                var parameters = new Dictionary<string, object>
                {
                    { Constraints.UserId, user.Id },
                    { Constraints.VehicleId, vehicleId },
                    { Constraints.Timestamp, DateTime.Now}
                };

                // The list call passes 30 where GetTourAsync passes 10 to the same retry helper;
                // both pass 3.
                var tourResponse = await HttpGetWithRetry<ToursResponse>($"{Environment}{Routes.Tours}", parameters, 30, 3);

                // A null response from the helper becomes null rather than an empty collection.
                return tourResponse?.Tours;
            }
            catch (Exception ex)
            {
                await LogException("Error in GetToursAsync", ex, new { user, vehicleId });
                return null;
            }
        }

        public async Task<Tour> GetTourAsync(Guid id)
        {
            try
            {
                var parameters = new Dictionary<string, object>
                {
                    { Constraints.Id, id },
                    { Constraints.Timestamp, DateTime.Now}
                };

                var tour = await HttpGetWithRetry<TourResponse>($"{Environment}{Routes.Tour}", parameters, 10, 3);

                return tour?.Tour;
            }
            catch (Exception ex)
            {
                await LogException("Error in GetTourAsync", ex, new { id });
                return null;
            }
        }

        public async Task<bool> AcceptTour(Guid tourId, Guid userId, Guid vehicleId)
        {
            try
            {
                var request = new AcceptTour { TourId = tourId, UserId = userId, VehicleId = vehicleId };
                var results = await HttpPost<AcceptTour, BoolResponse>($"{Environment}{Routes.TourAccept}", request);

                // True only when the HTTP call succeeded, a body came back and its Value is true;
                // any missing piece reads as a refusal.
                return results.IsSuccessful && results.Data != null && results.Data.Value;
            }
            catch (Exception ex)
            {
                await LogException("Error in AcceptTour", ex, new { tourId, userId, vehicleId });
                return false;
            }
        }

        public async Task<TourFinishedResponse> FinishTour(Guid tourId, Guid UserId, string message)
        {
            // Without a try/catch here, network and serialization exceptions propagate to the
            // caller.
            var request = new FinishTour { TourId = tourId, UserId = UserId, Message = message };
            var result = await HttpPost<FinishTour, TourFinishedResponse>($"{Environment}{Routes.TourFinish}", request);
            // The HTTP status is not checked, so the body is returned whatever it holds; only a
            // null response object yields null.
            return result?.Data;
        }

        public async Task<bool> UndoTour(Guid tourId, Guid userId)
        {
            try
            {
                // Undo reuses the FinishTour request shape but leaves Message unset.
                var request = new FinishTour { TourId = tourId, UserId = userId };
                var results = await HttpPost<FinishTour, BoolResponse>($"{Environment}{Routes.TourUndo}", request);

                return results.IsSuccessful && results.Data != null && results.Data.Value;
            }
            catch (Exception ex)
            {
                await LogException("Error in UndoTour", ex, new { tourId });
                return false;
            }
        }

        public async Task<bool> SendUpdateAsync(TourUpdate update)
        {
            try
            {
                var result = await HttpPost<TourUpdate, BoolResponse>($"{Environment}{Routes.TourUpdate}", update);
                // Unlike AcceptTour, IsSuccessful is not tested; the body's Value alone decides,
                // and a null response or body gives false.
                return result?.Data?.Value ?? false;
            }
            catch (Exception ex)
            {
                await LogException("Error in SendTourUpdateAsync", ex, update);
                return false;
            }
        }
    }
}
