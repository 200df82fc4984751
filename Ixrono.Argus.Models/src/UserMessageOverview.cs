/*
 * Summarizes one message thread for a list view: the thread id, optional tour, activity and
 * control tower ids with their codes, the unread count, when the last message arrived, and the
 * priority and message type.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class UserMessageOverview
    {
        public Guid ThreadId { get; set; }
        public Guid? TourId { get; set; }
        public Guid? ActivityId { get; set; }
        public int UnreadMessagesInThread { get; set; }
        public string ActivityCode { get; set; }
        public string TourNumber { get; set; }
        public Guid? ControlTowerId { get; set; }
        public DateTime? LastMessageReceived { get; set; }
        public UserMessagePriority Priority { get; set; }
        public UserMessageType MessageType { get; set; }
    }
}
