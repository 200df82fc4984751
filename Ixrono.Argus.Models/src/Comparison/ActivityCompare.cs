/*
 * Flat snapshot of one activity's sequence, planned times, optional arrival and departure bounds
 * and notes, holding only plain values so two instances can be compared field by field.
 */
using System;

namespace Ixrono.Argus.Models.Comparison
{
    public class ActivityCompare
    {
        public string ActivityId { get; set; }
        public int Sequence { get; set; }
        public DateTime PlannedStartDateTime { get; set; }
        public DateTime PlannedEndDateTime { get; set; }
        public DateTime? ArrivalAfter { get; set; }
        public DateTime? DepartureBefore { get; set; }
        public string Notes { get; set; }
    }
}
