/*
 * Extends ActivityRequest with departure details: device, documents, message, proof of delivery,
 * location, quantity and cargo updates, and address details.
 */
using Ixrono.Argus.Models.Enums;
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class DepartureActivityRequest : ActivityRequest
    {
        public string DeviceId { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add documents without a null check.
        /// </summary>
        public List<Document> Documents { get; set; } = new List<Document>();

        public string Message { get; set; }
        public string ProofOfDelivery { get; set; }

        public Location Location { get; set; }
        /// <summary>
        /// Maps a cargo Guid to its new quantity.
        /// </summary>
        public Dictionary<Guid, int> QuantityUpdates { get; set; }
        public List<CargoUpdateRequest> CargoUpdates { get; set; }

        public string IdInformation { get; set; }
        public int? HouseNumber { get; set; }
        public string Addition { get; set; }
    }
}
