/*
 * One imported task row: a tour stop with planned times, location, one shipment's cargo type and
 * quantity, delivery outcome, clustering and geocoding data, contact details, scanning options,
 * extra shipments and documents. TourId, ActivityId and ShipmentReference come from
 * ImportedTaskApp, and the Guid Id comes from BaseModel. ActivityLabel falls back to a value
 * derived from ActivitySequence. ToString and GetFullAddress build display text from these fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ImportedTask : ImportedTaskApp
    {
        /// <summary>
        /// Label set directly; while it is null or empty, the ActivityLabel getter derives one
        /// instead.
        /// </summary>
        private string _activityLabel;
        public DateTime? LastUpdated { get; set; }
        public bool IsNew { get; set; }
        public bool IsSkipped { get; set; }
        public bool IsDeleted { get; set; }
        public bool ToBeReleased { get; set; }
        public bool IsReleased { get; set; }
        public DeliveryStatus DeliveryStatus { get; set; }
        public string DeliveryRemarks { get; set; }
        public string PlannedVehicle { get; set; }
        public int ActivitySequence { get; set; }

        /// <summary>
        /// With no label set, sequence 0 gives "1" and sequence 4 gives "5"; setting an empty
        /// string brings back the derived label.
        /// </summary>
        public string ActivityLabel
        {
            //Add one to the sequence because the activities always start with 0
            get => string.IsNullOrEmpty(_activityLabel) ? $"{ActivitySequence + 1}" : _activityLabel;
            set => _activityLabel = value;
        }

        public ActivityType ActivityType { get; set; }
        public string LocationName { get; set; }
        public DateTime PlannedStartDateTime { get; set; }
        public DateTime? PlannedEndDateTime { get; set; }
        public string LocationStreet { get; set; }
        public string LocationNumber { get; set; }
        public string LocationPostalCode { get; set; }
        public string LocationCity { get; set; }
        public string LocationCountry { get; set; }
        public double LocationLatitude { get; set; }
        public double LocationLongitude { get; set; }
        public string ActivityNotes { get; set; }
        public string ShipmentTypeOfCargo { get; set; }
        public int ShipmentQuantity { get; set; }
        public List<ImportedTaskAttribute> Attributes { get; set; }
        /// <summary>
        /// Both the Cluster object and ClusterId are stored, and this class does not keep the two
        /// in step.
        /// </summary>
        public ImportedTaskCluster Cluster { get; set; }
        public Guid? ClusterId { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ImportedTaskSource Source { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public GeocodingStatus GeocodingStatus { get; set; }

        public int PlannedDistanceInMeters { get; set; }
        public string ClusterSubGroup { get; set; }
        public string PreviousTourId { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Uses the Address type from Ixrono.Services.Models, not the Address class in this
        /// namespace.
        /// </summary>
        public Ixrono.Services.Models.Address OriginalAddress { get; set; }

        public string ScanValue { get; set; }
        public bool ScanMandatory { get; set; }

        public List<ImportedTaskShipment> ExtraShipments { get; set; }

        public List<StorageFile> Documents { get; set; }

        public override string ToString()
        {
            // Reads the ActivityLabel getter, so an unlabelled task at sequence 0 prints "1. "
            // followed by the start time in yyyy-MM-dd HH:mm form.
            return $"{ActivityLabel}. {PlannedStartDateTime:yyyy-MM-dd HH:mm} (Name: {LocationName}, Ref: {ShipmentReference})";
        }

        /// <summary>
        /// Puts street and number on one line and postal code and city on the next; country is left
        /// out and null parts become empty.
        /// </summary>
        public string GetFullAddress() =>
            LocationStreet + " " + LocationNumber + "\n" + LocationPostalCode + " " + LocationCity;
    }
}
