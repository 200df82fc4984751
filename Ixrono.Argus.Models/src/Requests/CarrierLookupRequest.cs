/*
 * Asks for carriers by one shipper code and a list of carrier codes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class CarrierLookupRequest
    {
        public string ShipperCode { get; set; }
        public List<string> CarrierCodes { get; set; }
    }
}
