/*
 * GeoCoordinate tagged with a tour update type and a timestamp; ToString puts the type before the
 * base text.
 */
using System;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class GeoCoordinateUpdate : GeoCoordinate
    {
        public TourUpdateType Type { get; set; }
        public DateTime Timestamp { get; set; }

        public override string ToString()
        {
            return $"Type: {Type} | {base.ToString()}";
        }
    }
}
