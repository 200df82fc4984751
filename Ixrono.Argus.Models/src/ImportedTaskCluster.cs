/*
 * Groups imported tasks into one cluster with its vehicle, user, release flag, route optimisation
 * status, optional start and end times, start and end addresses, and total distance.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ImportedTaskCluster
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Vehicle Vehicle { get; set; }
        public User User { get; set; }
        public bool IsReleased { get; set; }

        /// <summary>
        /// RouteStatus passes through JSON as an enum name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public RouteOptimizationStatus RouteStatus { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public List<ImportedTask> Tasks { get; set; }

        /// <summary>
        /// Start and end addresses are stored as nullable Guid ids, not as Address objects.
        /// </summary>
        public Guid? StartAddress { get; set; }
        public Guid? EndAddress { get; set; }
        public int TotalDistanceInMeters { get; set; }
    }
}
