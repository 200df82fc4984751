/*
 * Row for the messages of one tour activity. It shows tour and activity codes as its title, the
 * last receive time as text, an unread count, and a translated header chosen by whether these are
 * route or stop messages.
 */
using System;
using Ixrono.Argus.App.Core.Extensions;

namespace Ixrono.Argus.App.Core.ViewModels.Rows
{
    public class AllUserMessageRowViewModel : ViewModelBase
    {
        private int _unreadMessages;
        
        /// <summary>
        /// The parts are joined with a space, and a null part prints as empty, so TourId "T1" with
        /// no code gives "T1 ".
        /// </summary>
        public override string Title => $"{TourId} {ActivityCode}";

        public string TourId { get; set; }
        
        public string ActivityCode { get; set; }

        public DateTime? LastMessageReceived { get; set; }

        public int UnreadMessages
        {
            get => _unreadMessages;
            set
            {
                SetProperty(() => UnreadMessages, ref _unreadMessages, value);
                // UnreadMessagesString is computed, so bound views learn of its change only
                // through this extra notification.
                RaisePropertyChanged(() => UnreadMessagesString);
            }
        }

        public Guid TourUID { get; set; }

        public Guid? ActivityId { get; set; }

        public bool ImportantMessage { get; set; }

        public Guid ControlTowerId { get; set; }

        /// <summary>
        /// Day first with a 24-hour clock, and empty rather than null when no message time is set.
        /// </summary>
        public string DateTimeString => LastMessageReceived?.ToString("dd-MM-yyyy HH:mm") ?? String.Empty;

        public string UnreadMessagesString => UnreadMessages.ToString();

        public bool IsRouteMessage { get; set; }

        public string HeaderTitle
            => IsRouteMessage ?
                "RouteMessage".Translate() :
                "StopMessages".Translate();
    }
}
