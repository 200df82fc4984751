/*
 * Base class carrying tour id, tag and shipment reference strings.
 */
namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrObjectBase
    {
        public string TourId { get; set; }
        public string Tag { get; set; }
        public string ShipmentReference { get; set; }
    }
}
