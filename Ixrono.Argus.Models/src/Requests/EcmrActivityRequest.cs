/*
 * Carries an eCMR activity result: location, timestamp, load carrier results, filled template
 * fields and an optional template id.
 */
using Ixrono.Argus.Models.Interfaces;
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.ECMR;

namespace Ixrono.Argus.Models.Requests
{
    public class EcmrActivityRequest : ITimeStamp
    {
        public Guid ActivityId { get; set; }
        public Guid ShipmentId { get; set; }
        public Location Location { get; set; }
        /// <summary>
        /// No constructor sets TimeStamp here, unlike ActivityRequest, so it stays
        /// default(DateTime) unless assigned.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public List<EcmrLoadCarrierResult> LoadCarriers { get; set; }
        public List<EcmrField> EcmrTemplateFields { get; set; }
        public Guid? EcmrTemplateId { get; set; }
        public string Message { get; set; }
        public string ProofOfDelivery { get; set; }
        /// <summary>
        /// Has no initialiser and may be null.
        /// </summary>
        public List<Document> Documents { get; set; }
    }
}
