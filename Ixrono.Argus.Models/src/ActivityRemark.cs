/*
 * Holds a remark for an activity label, or for the whole tour when IsTourRemark is set, with
 * optional text, photo and signature URLs.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ActivityRemark
    {
        public string ActivityLabel { get; set; }
        public Address Location { get; set; }
        public string Details { get; set; }
        public string PhotoUrl { get; set; }
        public string SignatureUrl { get; set; }
        /// <summary>
        /// The time and both coordinates are nullable, so a remark can carry no time and no
        /// position.
        /// </summary>
        public DateTime? Timestamp { get; set; }
        public double? Longitude { get; set; }
        public double? Latitude { get; set; }
        public bool IsTourRemark { get; set; }
    }
}
