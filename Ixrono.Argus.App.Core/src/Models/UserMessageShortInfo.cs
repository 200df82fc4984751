/*
 * Holds an optional tour Id and an optional activity Id.
 */
using System;

namespace Ixrono.Argus.App.Core.Models
{
    public class UserMessageShortInfo
    {
        public Guid? TourId { get; set; }
        public Guid? ActivityId { get; set; }
    }
}
