/*
 * Result line for one load carrier: the planned quantity is always present, while the realised
 * quantity and temperature are nullable and may be absent.
 */
using Ixrono.Argus.Models.Interfaces;
using System;

namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrLoadCarrierResult
    {
        public Guid Id { get; set; }
        public string CargoId { get; set; }
        public string Reference { get; set; }
        public string TypeOfCargo { get; set; }
        public string LoadUnloadType { get; set; }
        public int PlannedQuantity { get; set; }
        public int? RealisedQuantity { get; set; }
        public decimal? Temperature { get; set; }
    }
}
