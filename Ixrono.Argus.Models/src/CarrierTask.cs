/*
 * Flattened view of one task for a carrier: tour, vehicle, activity sequence and type, planned
 * times, location fields, one shipment's cargo type and quantity, the assigned user and vehicle,
 * and contact details. Delivery status and remarks record the outcome. The IsDeleted, ToBeReleased
 * and IsReleased flags match the fields of the same names on ImportedTask.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class CarrierTask
    {
        public Guid Id { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string CarrierCode { get; set; }
        public DeliveryStatus DeliveryStatus { get; set; }
        public string DeliveryRemarks { get; set; }
        public string TourId { get; set; }
        public string PlannedVehicle { get; set; }
        public string ActivityId { get; set; }
        public int ActivitySequence { get; set; }
        public ActivityType ActivityType { get; set; }
        public string LocationName { get; set; }
        /// <summary>
        /// The planned start is required, while the planned end may be null.
        /// </summary>
        public DateTime PlannedStartDateTime { get; set; }
        public DateTime? PlannedEndDateTime { get; set; }
        public string LocationStreet { get; set; }
        public string LocationNumber { get; set; }
        public string LocationPostalCode { get; set; }
        public string LocationCity { get; set; }
        public string LocationCountry { get; set; }
        /// <summary>
        /// Coordinates are plain doubles, so a missing location reads as 0, 0 rather than null.
        /// </summary>
        public double LocationLatitude { get; set; }
        public double LocationLongitude { get; set; }
        public string ActivityNotes { get; set; }
        public string ShipmentReference { get; set; }
        public string ShipmentTypeOfCargo { get; set; }
        public int ShipmentQuantity { get; set; }
        public string Username { get; set; }
        public string UserFirstName { get; set; }
        public string UserLastName { get; set; }
        public string VehicleCode { get; set; }
        public string VehicleLicensePlate { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ClientName { get; set; }
        public bool IsDeleted { get; set; }
        public bool ToBeReleased { get; set; }
        public bool IsReleased { get; set; }

        /// <summary>
        /// Nullable, so an unknown value stays distinct from false.
        /// </summary>
        public bool? HasTourUpdates { get; set; }
        /// <summary>
        /// No list is created here, so Documents may be null.
        /// </summary>
        public List<StorageFile> Documents { get; set; }

        public string CmsUrl { get; set; }
    }
}
