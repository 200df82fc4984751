using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Message sent from or to a user.
    /// </summary>
    public class UserMessage : UserMessageBase
    {
        /// <summary>
        /// The creation timestamp of the message.
        /// </summary>
        public DateTime? Created { get; set; }

        /// <summary>
        /// Nullable like the other timestamps, so a message that has never been updated has no
        /// value here.
        /// </summary>
        public DateTime? LastUpdated { get; set; }

        /// <summary>
        /// Timestamp of the moment the message is sent to the recipient.
        /// </summary>
        public DateTime? Sent { get; set; }

        /// <summary>
        /// Timestamp of the moment the message is received by the recipient.
        /// </summary>
        public DateTime? Received { get; set; }

        /// <summary>
        /// Timestamp of the moment the message is read at/by the recipient.
        /// </summary>
        public DateTime? Read { get; set; }
    }
}
