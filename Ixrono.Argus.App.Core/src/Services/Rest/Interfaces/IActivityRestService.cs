/*
 * Server calls for activities. They fetch an activity by id or by shipment and read Ecmr data from
 * the other party. They also confirm arrival, departure or an Ecmr.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IActivityRestService
    {
        Task<Activity> GetActivity(Guid id);

        Task<Activity> GetActivityByShipmentEcmr(Guid id, Guid? shipmentId);
        
        /// <summary>
        /// The values are nullable ints, so a key can be present with no number.
        /// </summary>
        Task<Dictionary<string, int?>> GetOtherPartyEcmrData(Guid controlTowerId, Guid tourId, string shipmentReference, ShipmentType shipmentType, string locationId);

        Task<bool> ConfirmArrival(Guid id);

        /// <summary>
        /// Unlike IUpdateService.ConfirmDeparture, this takes proof of delivery as a string and
        /// receives a Location explicitly.
        /// </summary>
        Task<bool> ConfirmDeparture(Guid id, string message, string proofOfDelivery, List<CargoUpdateRequest> cargoUpdates,
            Location location, Dictionary<string, string> dynamicValues, List<Document> documents, string idInformation, int? houseNumber, string addition);

        /// <summary>
        /// shipmentId and templateId are nullable, so an Ecmr can be confirmed without either of
        /// them.
        /// </summary>
        Task<bool> ConfirmEcmr(Guid activityId, Guid? shipmentId, List<EcmrLoadCarrierResult> loadCarriers,
            Location location, Guid? templateId, List<EcmrField> ecmrFields, string message, ProofOfDeliveryTranslated proofOfDelivery, List<Document> documents);
    }
}
