/*
 * Names the start, leftover and end groups, and gives their default order.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public static class RouteOptimizationConstants
    {
        public const string GroupNameForStart = "start";
        public const string GroupNameForLeftovers = "rest";
        public const string GroupNameForEnd = "end";
        /// <summary>
        /// Holds "start", "rest" and "end" in that order; the readonly field fixes only the
        /// reference, not the contents of the list.
        /// </summary>
        public static readonly List<string> DefaultGroupSequence = new List<string>(){GroupNameForStart,GroupNameForLeftovers,GroupNameForEnd};
    }
}
