/*
 * Request to finish a tour by tour and user id, with a message; the constructor stamps local time,
 * which deserialisation may overwrite.
 */
using System;
using Ixrono.Argus.Models.Interfaces;

namespace Ixrono.Argus.Models.Requests
{
    public class FinishTour : ITimeStamp
    {
        public FinishTour () {
            TimeStamp = DateTime.Now;
        }
        public Guid TourId { get; set; }
        public Guid UserId { get; set; }
        public string Message { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
