using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ixrono.Argus.Models.Enums;
using Newtonsoft.Json.Converters;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Standard message based on the type (Incoming or not).
    /// </summary>
    public class UserMessageStandard : BaseModel
    {

        /// <summary>
        /// Creation date of this standard.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Last updated timestamp of this standard. 
        /// </summary>
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// The unique code for this standard.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Short message which can be used for display in a dropdown list.
        /// </summary>
        public string ShortMessage { get; set; }

        /// <summary>
        /// Longer/detailed version of the short title.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// translation key to external system
        /// </summary>
        public string ExternalMessage { get; set; }
        /// <summary>
        /// Applicable for all ...
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Indicated which type of message is available.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UserMessageStandardType TypeOfMessage { get; set; }

        /// <summary>
        /// Priority of the message.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UserMessagePriority Priority { get; set; }

        /// <summary>
        /// Sub options to pick from which complement a message.
        /// </summary>
        public List<UserMessageStandardSubOption> SubOptions { get; set; }
    }
}
