/*
 * Holds one beacon entry of a report as plain settable properties, with no validation or defaults.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.IoT.Models.Beacons
{
    public class BeaconData
    {
        public string Name { get; set; }
        public string MacAddress { get; set; }
        public int Rssi { get; set; }
        /// <summary>
        /// Both lists stay null until assigned, so readers must check before iterating.
        /// </summary>
        public List<string> ServiceData { get; set; }
        public string ActivityId { get; set; }
        public List<string> ShipmentReferences { get; set; }
    }
}
