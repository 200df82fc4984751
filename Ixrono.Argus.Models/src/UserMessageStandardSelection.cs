using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Standard message that is picked up from the list of standard messages.
    /// The selected sub option is nullable and optional to fill.
    /// </summary>
    public class UserMessageStandardSelection : BaseModel
    {
        /// <summary>
        /// Internal code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Summarized version of the message.
        /// </summary>
        public string ShortMessage { get; set; }

        /// <summary>
        /// Detailed version of the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// External Message (Translation key).
        /// </summary>
        public string ExternalMessage { get; set; }

        /// <summary>
        /// Priority of the message.
        /// </summary>
        public UserMessagePriority Priority { get; set; }

        /// <summary>
        /// The Ixrono.Id of the selected sub option. (Not always applicable).
        /// </summary>
        public UserMessageStandardSubOption SelectedSubOption { get; set; }

        /// <summary>
        /// When a sub-option is selected, its description is appended after a space. Message
        /// "Delay" with sub-option "30 min" gives "Delay 30 min". Otherwise Message is returned
        /// unchanged, even if it is null.
        /// </summary>
        public string GetMessage() => SelectedSubOption != null ? $"{Message} {SelectedSubOption.Description}" : Message;
    }
}
