/*
 * Describes grouping options in named groups, plus a map from string keys to lists of values.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class ClusterGroupingConfig
    {
        /// <summary>
        /// Starts as an empty list, so groups can be appended directly; OptionValues has no default
        /// and may be null.
        /// </summary>
        public List<ClusterGroupingGroup> OptionGroups { get; set; } = new List<ClusterGroupingGroup>();
        public Dictionary<string, List<string>> OptionValues { get; set; }
    }

    public class ClusterGroupingGroup
    {
        public string Group { get; set; }
        public List<ClusterGroupingOption> Options { get; set; }
    }

    public class ClusterGroupingOption
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
