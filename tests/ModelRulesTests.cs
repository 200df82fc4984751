/*
 * Checks model text and equality: TourUpdate prints invariant, five-decimal coordinates under a
 * comma-decimal culture, GeoCoordinate text round-trips and yields the origin for malformed input,
 * and two Coordinates 0.00003 apart in latitude are one hash-set key.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Ixrono.Argus.Models;
using Ixrono.Services.Models;
using Xunit;

namespace Ixrono.Argus.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void UpdateBasePrintsInvariantCoordinates()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // nl-NL uses a comma as the decimal separator, so culture-dependent formatting would
            // fail the dotted assertion.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("nl-NL");
            try
            {
                var update = new TourUpdate();
                update.Location = new Location(52.1234567, 4.9);
                // Longitude comes first, and 52.1234567 rounds to 52.12346; StartsWith allows text
                // after the coordinates.
                Assert.StartsWith("(lon: 4.90000, lat: 52.12346)", update.ToString());
            }
            finally
            {
                // Restoring the culture keeps later tests on this thread unaffected.
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void GeoCoordinateTextRoundTripsAndBadTextGivesOrigin()
        {
            var text = new GeoCoordinate { Latitude = 52.1234567, Longitude = 4.1234567 }.SerializeToText();
            Assert.Equal("52.12346~4.12346", text);
            Assert.Equal(4.12346, GeoCoordinate.DeserializeFromText(text).Longitude);
            // "52.1" lacks the tilde separator, so parsing falls back to latitude 0.
            Assert.Equal(0, GeoCoordinate.DeserializeFromText("52.1").Latitude);
        }

        [Fact]
        public void EqualCoordinatesAreOneKey()
        {
            var set = new HashSet<Coordinates>
            {
                new Coordinates { Latitude = 52.00001, Longitude = 4.3 },
                new Coordinates { Latitude = 52.00004, Longitude = 4.3 }
            };
            // Latitudes 52.00001 and 52.00004 collapse into a single entry.
            Assert.Single(set);
        }
    }
}
