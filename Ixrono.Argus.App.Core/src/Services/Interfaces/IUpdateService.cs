/*
 * Tour contract. It keeps tours in a settable collection and fetches one tour or all tours. It
 * confirms arrival and departure and accepts or finishes a tour. It exposes a location event,
 * starts and stops tracking per LocationTrackingType, and takes updates stored by key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IUpdateService
    {
        ICollection<Tour> Tours { get; set; }

        event ReceivedNewLocationDelegate ReceivedNewLocation;

        Task<ICollection<Tour>> GetToursAsync(bool refresh = true);

        /// <summary>
        /// GetToursAsync refreshes by default and GetTourAsync does not, so calls that leave out
        /// the argument behave differently.
        /// </summary>
        Task<Tour> GetTourAsync(Guid id, bool refresh = false);

        Task<bool> ConfirmArrival(Activity activity, Guid tourId);

        Task<bool> ConfirmDeparture(Activity activity, Guid tourId, string message, List<CargoUpdateRequest> cargoUpdates, ProofOfDelivery proofOfDelivery, Dictionary<string, string> dynamicFieldValues, List<Document> documents, string idInformation, int? houseNumber, string addition);

        Task<bool> AcceptTour(Guid tourId);

        Task<TourFinishedResponse> FinishTour(Guid tourId, string message);

        void StartServices(LocationTrackingType typeOfLocationTracking);

        void StopServices(LocationTrackingType typeOfLocationTracking, bool force = false);

        bool IsFollowing { get; }

        void AddUpdate<TObject>(string uniqueKey, TObject obj, bool enableCaching = false) where TObject : class;
        
        /// <summary>
        /// A List&lt;T&gt; argument binds to this overload, because List&lt;TObject&gt; is more
        /// specific than the bare TObject parameter of the other AddUpdate.
        /// </summary>
        void AddUpdate<TObject>(string uniqueKey, List<TObject> list, bool enableCaching = false) where TObject : class;

    }
}
