/*
 * Base request for one activity, keyed by Id, with optional dynamic field values by name.
 */
using Ixrono.Argus.Models.Interfaces;
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class ActivityRequest : ITimeStamp
    {
        /// <summary>
        /// Stamps local time at construction; a deserialised or assigned value replaces it.
        /// </summary>
        public ActivityRequest()
        {
            TimeStamp = DateTime.Now;
        }

        public Guid Id { get; set; }
        public DateTime TimeStamp { get; set; }
        public Dictionary<string, string> DynamicFieldValues { get; set; }
    }
}
