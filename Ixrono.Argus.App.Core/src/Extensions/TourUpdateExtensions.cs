/*
 * Builds one TourUpdate that reports arrival at or departure from one activity of a tour. It
 * copies the identity and context fields from the tour, user, vehicle and device, and adds a
 * single ActivityUpdate. That ActivityUpdate has a ShipmentUpdate for each shipment and a
 * CargoUpdate for each cargo. Quantities and scan flags come from the matching entries in
 * cargoUpdates when such entries are given.
 */
using Ixrono.Argus.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class TourUpdateExtensions
    {
        public static TourUpdate GetArrivalDepartureUpdate(this Activity activity, Tour tour, Guid userId, Vehicle vehicle,
            ActivityStatus activityStatus, Location location, string deviceId, ProofOfDelivery proofOfDelivery, string driverMessage = null, List<CargoUpdateRequest> cargoUpdates = null)
        {
            // Only Departed gives a DepartureUpdate. Every other status, Arrived included, gives
            // an ArrivalUpdate.
            var tourUpdate = new TourUpdate
            {
                TypeOfTourUpdate = activityStatus == ActivityStatus.Departed ? TourUpdateType.DepartureUpdate : TourUpdateType.ArrivalUpdate
            };
            // With no device location, the activity's address coordinates are used instead.
            tourUpdate.Location = location ?? new Location(activity.Address.Latitude, activity.Address.Longitude);
            tourUpdate.Id = tour.Id;
            tourUpdate.UserId = userId;
            tourUpdate.Notes = driverMessage;
            tourUpdate.Vehicle = vehicle;
            tourUpdate.TourId = tour.TourId;
            // DateTime.Now is local time and is read separately here and in the realised times
            // below, so the timestamps can differ by a few ticks.
            tourUpdate.Timestamp = DateTime.Now;
            tourUpdate.TourActivityType = activity.ActivityType;
            tourUpdate.DeviceId = deviceId;
            tourUpdate.Level = UpdateLevel.Activity;
            tourUpdate.ProofOfDelivery = proofOfDelivery;
            // Exactly one realised time is set: Arrived sets the arrival, Departed sets the
            // departure. Any other status leaves both null.
            var activityUpdate = new ActivityUpdate
            {
                Id = activity.Id,
                ActivityId = activity.ActivityId,
                Eta = null,
                RealisedArrival = activityStatus == ActivityStatus.Arrived ? (DateTime?)DateTime.Now : null,
                RealisedDeparture = activityStatus == ActivityStatus.Departed ? (DateTime?)DateTime.Now : null
            };

            // A null Shipments list produces an activity update with no shipment updates.
            if (activity.Shipments != null)
            {
                foreach (var shipment in activity.Shipments)
                {
                    // Any shipment type other than Drop is reported as "PICKUP".
                    var shipmentUpdate = new ShipmentUpdate
                    {
                        ShipmentId = shipment.ShipmentId,
                        ShipmentType = shipment.ShipmentType == ShipmentType.Drop ? "DROP" : "PICKUP",
                        TypeOfGoods = shipment.TypeOfCargo
                    };
                    foreach (var cargo in shipment.Cargos)
                    {
                        var cargoUpdate = new CargoUpdate
                        {
                            LoadUnloadType = cargo.LoadUnloadType,
                            TypeOfCargo = cargo.TypeOfCargo
                        };
                      // The request entry is matched on cargo Id. If cargoUpdates is null or has
                      // no match, Quantity and IsScanned keep their defaults.
                      var cargoForRequest = cargoUpdates?.FirstOrDefault(z => z.Id == cargo.Id);
                        if (cargoForRequest != null)
                        {
                            cargoUpdate.Quantity = cargoForRequest.Quantity;
                            cargoUpdate.IsScanned = cargoForRequest.IsScanned;
                        }

                        shipmentUpdate.Cargos.Add(cargoUpdate);
                    }

                    activityUpdate.ShipmentUpdates.Add(shipmentUpdate);
                }
            }

            tourUpdate.ActivityUpdates.Add(activityUpdate);

            return tourUpdate;
        }
    }
}
