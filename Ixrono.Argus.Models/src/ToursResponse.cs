/*
 * Tour collection whose RequestTimestamp is the local time at each read, not stored.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class ToursResponse
    {
        public DateTime RequestTimestamp { get => DateTime.Now; }
        public ICollection<Tour> Tours { get; set; }
    }
}
