/*
 * Wraps an Activity with a RequestTimestamp computed from local time on every read.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class ActivityResponse
    {
        public DateTime RequestTimestamp { get => DateTime.Now; }
        public Activity Activity { get; set; }
    }
}
