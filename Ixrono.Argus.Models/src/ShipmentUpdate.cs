/*
 * Groups the identifiers of one shipment with a list of updates for each cargo.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ShipmentUpdate
    {
        public ShipmentUpdate()
        {
            // Starts empty, so callers can add cargo updates without a null check unless the list
            // is replaced.
            Cargos = new List<CargoUpdate>();
        }
        public string ShipmentId { get; set; }
        public string ShipmentType { get; set; }
        public string TypeOfGoods { get; set; }
        public List<CargoUpdate> Cargos { get; set; }
    }
}
