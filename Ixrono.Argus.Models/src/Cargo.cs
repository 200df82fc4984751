/*
 * One cargo line of an activity, with type, quantity, optional temperature and reference, and a
 * time stamp that satisfies ITimeStamp.
 */
using System;
using Ixrono.Argus.Models.Interfaces;

namespace Ixrono.Argus.Models
{
    public class Cargo : ITimeStamp
    {
        public Cargo()
        {
            // Stamps the local time at construction; a later assignment to TimeStamp replaces it.
            TimeStamp = DateTime.Now;
        }

        public Guid ActivityId { get; set; }
        public string Type { get; set; }
        public string LoadUnloadType { get; set; }
        public int Quantity { get; set; }
        public DateTime TimeStamp { get; set; }
        public decimal? Temperature { get; set; }
        public string Reference { get; set; }
    }
}
