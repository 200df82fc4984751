/*
 * Wraps the server's activity endpoints: fetching an activity by id or by shipment, fetching
 * other-party eCMR data, and confirming arrival, departure and eCMR. Every method catches its own
 * exceptions, logs them through the base LogException, and returns null or false instead of
 * throwing. Arrival and departure go through the base HttpPostToQueue, so true there means the
 * request was stored in the local queue, not that the server accepted it. eCMR confirmation posts
 * once and reports the server's answer directly. Each route is the configured environment followed
 * by a route constant.
 */
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using System;
using System.Threading.Tasks;
using Ixrono.Argus.Models.ECMR;
using System.Collections.Generic;
using Ixrono.Argus.App.Core.Models;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class ActivityRestService : BaseRestService, IActivityRestService
    {
        /// <summary>
        /// Makes up to two attempts on the primary route with a 10-second timeout argument. If both
        /// fail, it logs and falls back to a second route with one attempt. Returns null when both
        /// routes fail or the response has no activity.
        /// </summary>
        public async Task<Activity> GetActivity(Guid id)
        {
            try
            {
                string route = RestConfig.Environment + Routes.ActivityDetails;
                var parameters = new Dictionary<string, object>()
                {
                    { Constraints.Id, id },
                    { Constraints.Timestamp, DateTime.Now }
                };

                // HttpGetWithRetry throws only after its last attempt fails, and that lands in the
                // catch below.
                var response = await HttpGetWithRetry<ActivityResponse>(route, parameters, timeOutSeconds: 10, retries: 2);
                return response?.Activity;
            }
            catch (Exception e)
            {
                await LogException("Error in GetActivity", e, new { id });

                try
                {
                    // Environment is the same value as RestConfig.Environment; only the route
                    // constant differs from the first try.
                    string route = Environment + Routes.ActivityDetails2;
                    var parameters = new Dictionary<string, object>()
                    {
                        { Constraints.Id, id },
                        { Constraints.Timestamp, DateTime.Now }
                    };
                    var response = await HttpGet<ActivityResponse>(route, parameters, 10);
                    return response?.Activity;
                }
                catch (Exception exc)
                {
                    await LogException("Error in GetActivity2", exc, new { id });
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns null on any failure, including a non-success status, because HttpGet throws on
        /// those.
        /// </summary>
        public async Task<Activity> GetActivityByShipmentEcmr(Guid id, Guid? shipmentId)
        {
            try
            {
                var parameters = new Dictionary<string, object>()
                {
                    { Constraints.Id, id },
                    { Constraints.ShipmentId, shipmentId }
                };
                var response = await HttpGet<ActivityResponse>(Environment + Routes.ActivityDetailsByShipment, parameters);
                return response?.Activity;
            }
            catch (Exception e)
            {
                await LogException("Error in GetActivity", e, new { id });
                return null;
            }
        }
        /// <summary>
        /// Returns the server's map as deserialized, or null when the call throws.
        /// </summary>
        public async Task<Dictionary<string, int?>> GetOtherPartyEcmrData(Guid controlTowerId, Guid tourId, string shipmentReference, ShipmentType shipmentType, string locationId)
        {
            try
            {
                var url = Environment + Routes.GetOtherPartyEcmrData;
                var parameters = new Dictionary<string, object>()
                {
                    { Constraints.ControlTowerId, controlTowerId },
                    { Constraints.TourId, tourId },
                    { Constraints.ShipmentReference, shipmentReference },
                    { Constraints.ShipmentType, shipmentType },
                    { Constraints.LocationId, locationId }
                };
                return await HttpGet<Dictionary<string, int?>>(url, parameters);
            }
            catch (Exception e)
            {
                await LogException("Error in GetActivity", e, new { shipmentReference, shipmentType, locationId });
                return null;
            }
        }
        /// <summary>
        /// True means the request was stored and a send pass ran. The server may not have accepted
        /// it yet, and later queued calls of the same request type try it again until the queue
        /// logic removes it.
        /// </summary>
        public async Task<bool> ConfirmArrival(Guid id)
        {
            try
            {
                var request = new ActivityRequest
                {
                    Id = id
                };

                return await HttpPostToQueue(Environment + Routes.ActivityConfirmArrival, request);
            }
            catch (Exception e)
            {
                await LogException("Error in ConfirmArrival", e, new { id });
                return false;
            }
        }
        /// <summary>
        /// Bundles all departure data with this device's id into one queued request; as with
        /// ConfirmArrival, true means it was queued.
        /// </summary>
        public async Task<bool> ConfirmDeparture(Guid id, string message, string proofOfDelivery, List<CargoUpdateRequest> cargoUpdates, Location location, Dictionary<string, string> dynamicValues, List<Document> documents, string idInformation, int? houseNumber, string addition)
        {
            try
            {
                var request = new DepartureActivityRequest
                {
                    Id = id,
                    Message = message,
                    ProofOfDelivery = proofOfDelivery,
                    CargoUpdates = cargoUpdates,
                    Location = location,
                    DynamicFieldValues = dynamicValues,
                    Documents = documents,
                    IdInformation = idInformation,
                    DeviceId = _deviceInfo.DeviceId,
                    HouseNumber = houseNumber,
                    Addition = addition
                };

                return await HttpPostToQueue(Environment + Routes.ActivityConfirmDeparture, request);
            }
            catch (Exception e)
            {
                // Only the id, message, cargo updates and location are serialized into the log
                // content.
                await LogException("Error in ConfirmDeparture", e, new { id, message, cargoUpdates, location });
                return false;
            }
        }
        /// <summary>
        /// Posts once without the queue, so a failed confirmation is not kept for re-sending.
        /// Returns the HTTP success flag, not the body's value.
        /// </summary>
        public async Task<bool> ConfirmEcmr(Guid activityId, Guid? shipmentId, List<EcmrLoadCarrierResult> loadCarriers, Location location, Guid? templateId, List<EcmrField> ecmrFields, string message, ProofOfDeliveryTranslated proofOfDelivery, List<Document> documents)
        {
            try
            {
                var url = Environment + Routes.ActivityConfirmEcmr;

                // A missing shipment id is sent as Guid.Empty. Only the proof-of-delivery key is
                // sent, which is null when no proof of delivery was given.
                var request = new EcmrActivityRequest()
                {
                    ActivityId = activityId,
                    ShipmentId = shipmentId ?? Guid.Empty,
                    LoadCarriers = loadCarriers,
                    Location = location,
                    TimeStamp = DateTime.Now,
                    EcmrTemplateId = templateId,
                    EcmrTemplateFields = ecmrFields,
                    Message = message,
                    ProofOfDelivery = proofOfDelivery?.Key,
                    Documents = documents
                };
                var httpResponse = await HttpPost<EcmrActivityRequest, BoolResponse>(url, request);
                // HttpPost returns null when no credentials are set, so this access throws and the
                // catch returns false.
                return httpResponse.IsSuccessful;
            }
            catch (Exception e)
            {
                await LogException("Error in ConfirmEcmr", e, new { activityId, shipmentId, loadCarriers, location });
                return false;
            }
        }
    }
}
