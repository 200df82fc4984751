/*
 * Change to one cargo line of a shipment: realised and planned quantity, type, reference, and
 * whether it was scanned or entered by hand.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class CargoUpdate
    {
        public Guid Id { get; set; }
        public string CargoId { get; set; }
        public string TypeOfCargo { get; set; }
        /// <summary>
        /// Quantity is nullable while PlannedQuantity is not, so an update can leave the realised
        /// amount unset.
        /// </summary>
        public int? Quantity { get; set; }
        public int PlannedQuantity { get; set; }
        public Guid ShipmentId { get; set; }
        public string LoadUnloadType { get; set; }
        public string ScanValue { get; set; }
        public bool IsScanned { get; set; }
        public bool IsManualEntry { get; set; }
        public string Reference { get; set; }
    }
}
