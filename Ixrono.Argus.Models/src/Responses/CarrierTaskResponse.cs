/*
 * Task list and count with their JSON names set explicitly through JsonProperty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class CarrierTaskResponse
    {
        [JsonProperty("Tasks")]
        public List<CarrierTask> Tasks { get; set; }

        [JsonProperty("TotalCount")]
        public int TotalCount { get; set; }
    }
}
