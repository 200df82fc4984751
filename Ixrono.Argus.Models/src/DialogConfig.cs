/*
 * Settings for showing a dialog: title, message, an optional view model, and one of two close
 * callbacks, either plain or yes/no.
 */
using System;
using JetBrains.Annotations;

namespace Ixrono.Argus.Models
{
    public class DialogConfig
    {
        public DialogConfig()
        {
            
        }

        /// <summary>
        /// A call with only a message and a title matches this constructor and the next one
        /// equally, so it does not compile; pass a typed callback or use named arguments.
        /// </summary>
        public DialogConfig(string message, string title, Action close = null)
        {
            Message = message;
            Title = title;
            Close = close;
        }

        public DialogConfig(string message, string title, [CanBeNull] Action<bool> closeYesNo = null)
        {
            Message = message;
            Title = title;
            CloseYesNo = closeYesNo;
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public Action Close { get; set; }
        public Action<bool> CloseYesNo { get; set; }
        public object ViewModel { get; set; }
    }
}
