/*
 * Pairs a sequence of tour identifier strings with a start date and an end date, returned together
 * as one result.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ActiveToursResult
    {
        public IEnumerable<string> Tours { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
