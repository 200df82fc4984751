/*
 * Describes one stop of a tour, adding identity, status, tour link, address and delivery details
 * to the fields inherited from PlanningActivity. Two members are computed. HasNotes reads the
 * inherited Notes text. HasShipments derives its value from the inherited Shipments list unless a
 * value has been assigned directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class Activity : PlanningActivity
    {
        /// <summary>
        /// Override for HasShipments; while it is null, the getter computes the value from
        /// Shipments instead.
        /// </summary>
        private bool? _hasShipments;

        public Guid Id { get; set; }

        public ActivityStatus Status { get; set; }

        public Tour Tour { get; set; }

        public string Name { get; set; }

        public Address Address { get; set; }

        public bool HasNotes => !string.IsNullOrEmpty(Notes);

        public bool HasShipments
        {
            // With no override this is true only when Shipments is non-null and non-empty and at
            // least one shipment has a non-null, non-empty Cargos list; for example, two shipments
            // that both have empty cargo lists give false.
            get => _hasShipments ?? Shipments != null && Shipments.Count > 0 && Shipments.Any(x => x.Cargos != null && x.Cargos.Count > 0);
            set => _hasShipments = value;
        }

        public bool IsLastActivity { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsMutated { get; set; }
        public string ShipmentReference { get; set; }
        public string EcmrNumber { get; set; }
        public string Comment { get; set; }
        public string Details { get; set; }

        public string ProofOfDeliveryKey { get; set; }
        public List<GeoCoordinate> FirstMile { get; set; }
        public List<GeoCoordinate> LastMile { get; set; }
        public int? HouseNumber { get; set; }
        public string Addition { get; set; }

        public override string ToString()
        {
            // A null Tour prints an empty tour id, and a null Shipments list prints as 0
            // shipments.
            return $"{Name}, {Address} (Tour: {Tour?.TourId}, {Shipments?.Count ?? 0} shipments)";
        }
    }
}
