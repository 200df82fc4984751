/*
 * Links a shipment, a transaction and a location by Guid to an eCMR number and a type string.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class CmrShipment
    {
        public string EcmrNumber { get; set; }
        public Guid ShipmentId { get; set; }
        public Guid TransactionId { get; set; }
        public Guid LocationId { get; set; }
        public string Type { get; set; }
    }
}
