/*
 * Groups a scanned beacon with a tour, an activity and a list of shipment references, and holds
 * data only.
 */
using System.Collections.Generic;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services
{
    public class BeaconAssociation
    {
        public ScannedBeacon Beacon { get; set; }
        public Tour Tour { get; set; }
        public Activity Activity { get; set; }
        public List<string> ShipmentReferences { get; set; }
    }
}
