/*
 * Refers to an activity by Guid, external id, label, sequence and name.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ActivityReference
    {
        public Guid Id { get; set; }
        public string ActivityId { get; set; }
        public string ActivityLabel { get; set; }
        public int Sequence { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            // Writes all five fields on one pipe-separated line; null strings print as empty.
            return $"Id: {Id} | " +
                   $"ActivityId: {ActivityId} | " +
                   $"ActivityLabel: {ActivityLabel} | " +
                   $"Sequence: {Sequence} | " +
                   $"Name: {Name} ";
        }
    }
}
