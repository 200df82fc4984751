/*
 * Audit record of one event: who caused it, when, from which source and IP address, which entity
 * changed, and a message.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Attributes;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class AuditLog
    {
        /// <summary>
        /// Carries the ShallowCopyAccepts attribute with the name Id.
        /// </summary>
        [ShallowCopyAccepts("Id")]
        public Guid RecordId { get; set; }

        public DateTime? Created { get; set; }
        public string UserId { get; set; }

        /// <summary>
        /// Type and Source pass through JSON as enum names rather than numbers, by way of
        /// Newtonsoft's StringEnumConverter.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public AuditLogType Type { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public AuditLogSource Source { get; set; }

        public string SourceInfo { get; set; }
        public string ModifiedEntityId { get; set; }
        public string Message { get; set; }
        public string IpAddress { get; set; }
    }

    
}
