/*
 * Describes how to reach and identify a control tower: base endpoint and route, version, separate
 * endpoints for realisation, user messages and authentication, connector type, group, planning
 * period, a postal address and settings.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ControlTowerDefinition
    {
        public Guid Id { get; set; }
        public string UserFriendlyName { get; set; }
        public string Endpoint { get; set; }
        public string Route { get; set; }
        public int Version { get; set; }
        public string RealisationEndpoint { get; set; }
        public string UserMessageEndpoint { get; set; }
        public string AuthEndpoint { get; set; }
        public ConnectorType ConnectorType { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// PlanningPeriod is nullable, so a definition can leave it unset.
        /// </summary>
        public int? PlanningPeriod { get; set; }
        public string Name { get; set; }
        public string AddressLine { get; set; }
        public string PostCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }

        public ControlTowerSettings Settings { get; set; }
    }
}
