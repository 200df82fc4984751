/*
 * Message payload with a title, a body, a Values string, a Refresh flag, and the text and URL of
 * an optional extra button.
 */
using Newtonsoft.Json;
using System;

namespace Ixrono.Argus.Models.Hub
{
    public class HubMessage
    {
        public Guid MessageId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Values { get; set; }
        public bool Refresh { get; set; }
        public string ExtraButtonText { get; set; }
        public string ExtraButtonUrl { get; set; }
    }
}
