/*
 * Vehicle list with a separate total count value.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class VehiclesResponse
    {
        public List<Vehicle> Vehicles { get; set; }
        public int TotalCount { get; set; }
    }
}
