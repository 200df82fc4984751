/*
 * Latitude and longitude point, stored in JSON as Lat and Lon, with a compact text form.
 * SerializeToText writes both values with a chosen number of decimals joined by a tilde, and
 * DeserializeFromText reads that form back. All formatting and parsing use the invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Ixrono.Argus.Models
{
    public class GeoCoordinate
    {
        private const string Separator = "~";

        [JsonProperty(PropertyName = "Lat")]
        public double Latitude { get; set; }

        [JsonProperty(PropertyName = "Lon")]
        public double Longitude { get; set; }

        public override string ToString()
        {
            return "Lat: " + FormatCoordinate(Latitude, 5) + " | Lon: " + FormatCoordinate(Longitude, 5);
        }

        public string SerializeToText(int numDecimals = 5)
        {
            return FormatCoordinate(Latitude, numDecimals) + Separator + FormatCoordinate(Longitude, numDecimals);
        }

        public static GeoCoordinate DeserializeFromText(string text)
        {
            var coords = text.Split(new[] { Separator }, StringSplitOptions.None);
            // Any input without exactly two parts, such as "1~2~3" or text with no tilde, returns
            // a 0, 0 coordinate instead of failing.
            if (coords.Length != 2) return new GeoCoordinate();

            // A part that fails to parse leaves its value at 0. The N format adds group
            // separators, so 1234.5 is written as "1,234.50000", and NumberStyles.Number accepts
            // that form back.
            double.TryParse(coords.First(), NumberStyles.Number, CultureInfo.InvariantCulture, out var latitude);
            double.TryParse(coords.Last(), NumberStyles.Number, CultureInfo.InvariantCulture, out var longitude);

            return new GeoCoordinate() { Latitude = latitude, Longitude = longitude };
        }

        private static string FormatCoordinate(double coordinate, int numDecimals = 5)
        {
            // Builds a format such as {0:N5}, which turns 52.370216 into 52.37022.
            var format = $"{{0:N{numDecimals}}}";
            return string.Format(CultureInfo.InvariantCulture, format, coordinate);
        }
    }
}
