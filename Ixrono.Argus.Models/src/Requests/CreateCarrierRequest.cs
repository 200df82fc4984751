/*
 * Request carrying only the name for a new carrier.
 */
using Newtonsoft.Json;
using Ixrono.Argus.Models.Interfaces;

namespace Ixrono.Argus.Models.Requests
{
    public class CreateCarrierRequest
    {
        public string Name { get; set; }
    }
}
