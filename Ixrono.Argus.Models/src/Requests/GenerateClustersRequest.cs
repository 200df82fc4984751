/*
 * Names a grouping option and its chosen values, a name prefix, and which order dates to include.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models.Requests
{
    public class GenerateClustersRequest
    {
        public string OptionId { get; set; }
        public List<string> OptionValues { get; set; }
        public string NamePrefix { get; set; }
        public OrderDateFilterOption DateFilterOption { get; set; }
    }
}
