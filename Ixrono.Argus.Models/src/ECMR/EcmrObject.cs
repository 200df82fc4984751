/*
 * Adds a control tower id and a name-and-address block to the tour, tag and shipment fields
 * inherited from EcmrObjectBase.
 */
using Ixrono.Argus.Models.Interfaces;
using System;

namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrObject : EcmrObjectBase
    {
        public Guid ControlTowerId { get; set; }
        public string Name { get; set; }
        public string AddressLine { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
    }
}
