/*
 * Holds changed timing values for one activity, together with updates for its shipments; the
 * nullable fields allow each value to be absent.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ActivityUpdate
    {
        public ActivityUpdate()
        {
            // Starts with an empty list, so shipment updates can be added without a null check.
            ShipmentUpdates = new List<ShipmentUpdate>();
        }
        public Guid? Id { get; set; }
        public string ActivityId { get; set; }
        public DateTime? Eta { get; set; }
        public DateTime? RealisedArrival { get; set; }
        public DateTime? RealisedDeparture { get; set; }
        public List<ShipmentUpdate> ShipmentUpdates { get; set; }
    }
}
