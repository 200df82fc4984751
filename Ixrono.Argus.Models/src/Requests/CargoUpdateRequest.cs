/*
 * Update for one cargo item: a new quantity, scan and manual-entry flags, an optional temperature
 * and the scanned labels.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class CargoUpdateRequest
    {
        public Guid Id { get; set; }
        public int Quantity { get; set; }
        public bool IsScanned { get; set; }
        public bool IsManualEntry { get; set; }
        public decimal? Temperature { get; set; }
        public List<string> ScannedLabels { get; set; }
    }
}
