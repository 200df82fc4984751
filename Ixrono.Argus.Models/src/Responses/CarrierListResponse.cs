/*
 * List of carriers with a total count kept apart from the list length.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class CarrierListResponse
    {
        public int TotalCount { get; set; }
        public List<Carrier> Carriers { get; set; }
    }
}
