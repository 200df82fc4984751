/*
 * Two lists of enum values: trailer types and tractor types.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class TrailerTypesResponse
    {
        public List<EnumValue> TrailerTypes { get; set; }
        public List<EnumValue> TractorTypes { get; set; }
    }
}
