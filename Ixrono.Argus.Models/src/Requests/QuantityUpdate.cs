/*
 * Pairs a list of Guids with a single Quantity, so one value covers all listed ids; the
 * constructor stamps local time.
 */
using Ixrono.Argus.Models.Interfaces;
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class QuantityUpdate : ITimeStamp
    {
        public QuantityUpdate()
        {
            TimeStamp = DateTime.Now;
        }
        public List<Guid> Guids { get; set; }
        public int Quantity { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
