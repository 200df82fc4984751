/*
 * Turns traffic information into display text and a text key for telling messages apart.
 */
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class TrafficInformationExtensions
    {
        public static string GetContent(this TrafficInformation trafficInformation)
        {
            // For example, a length of 250 gives the translated type name followed by ": over 250
            // m".
            return $"{(trafficInformation.Type.ToString()).Translate()}: over {trafficInformation.LengthInMeters} m";
        }

        public static string GetUniqueMessageKey(this TrafficInformation trafficInformation)
        {
            // Two items with the same type and message get the same key.
            return $"{trafficInformation.Type} {trafficInformation.Message}";
        }
    }
}
