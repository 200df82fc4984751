/*
 * Named carrier with a disabled flag and an optional time of disabling.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class Carrier
    {
        public string Name { get; set; }
        public bool IsDisabled { get; set; }
        public DateTime? DisabledAt { get; set; }
    }
}
