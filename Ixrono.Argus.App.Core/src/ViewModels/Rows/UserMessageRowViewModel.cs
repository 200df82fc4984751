/*
 * Plain data for one message in a thread, holding sender, send time, text, source and the tour or
 * activity it belongs to.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels.Rows
{
    public class UserMessageRowViewModel
    {
        public string UserName { get; set; }
        
        public DateTime? SendDate { get; set; }
        
        /// <summary>
        /// Null when SendDate is null, so ToString then begins with " - ".
        /// </summary>
        public string SendDateString => SendDate?.ToString("dd-MM-yyyy HH:mm");

        public string Message { get; set; }

        public Guid ThreadId { get; set; }

        public Guid? TourId { get; set; }

        public Guid? ActivityId { get; set; }
        
        public UserMessageSource Source { get; set; }

        public override string ToString()
        {
            return $"{this.SendDateString} - {this.UserName} - {this.Message}";
        }
    }
}
