/*
 * App-side view of a control tower: identifiers, shipper and carrier codes, and its settings.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class ControlTowerApp
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string UniqueId { get; set; }
        public string ShipperCode { get; set; }
        public string CarrierCode { get; set; }
        public ControlTowerSettings Settings { get; set; }
    }
}
