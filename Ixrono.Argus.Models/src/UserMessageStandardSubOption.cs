using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A choice offered under a standard message.
    /// </summary>
    public class UserMessageStandardSubOption
    {
        public Guid Id { get; set; }

        public string Description { get; set; }

        public UserMessagePriority Priority { get; set; }
    }
}
