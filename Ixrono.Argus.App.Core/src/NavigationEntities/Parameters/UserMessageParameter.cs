/*
 * Navigation parameter for a user message, with its tour, control tower and optional activity. It
 * also exposes derived flags for notification and importance.
 */
using System;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.NavigationEntities.Parameters
{
    public class UserMessageParameter
    {
        bool _importantMessage;

        /// <summary>
        /// True only when a message is present and its ThreadId is not Guid.Empty.
        /// </summary>
        public bool IsNotification => Message != null && Message.ThreadId != Guid.Empty;

        public UserMessage Message { get; set; }

        public Guid TourId { get; set; }

        public Guid ControlTowerId { get; set; }

        public Guid? ActivityId { get; set; }

        public string HeaderMessage { get; set; }

        public bool ImportantMessage
        {
            // High priority forces true, so setting false only clears the local flag and cannot
            // override the message's priority.
            get => Message?.Priority == UserMessagePriority.High || _importantMessage;
            set => _importantMessage = value;
        }

        public override string ToString()
        {
            return $"Isnotification {IsNotification} | Tour {TourId} | Activity {ActivityId}";
        }
    }
}
