using System.Globalization;
using System.Threading;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Services.Models;
using Xunit;

namespace Ixrono.Argus.Tests
{
    public class ModelRulesTests
    {
        [Fact]
        public void ResultContainerIsOkUntilAnErrorIsAdded()
        {
            var ok = new ResultContainer<User>();
            Assert.True(ok.Ok);
            Assert.NotNull(ok.Result);
            Assert.Equal("", ok.ErrorMessages);

            var failed = new ResultContainer<User>("not found");
            failed.Errors.Add("offline");
            Assert.True(failed.HasErrors);
            Assert.Null(failed.Result);
            Assert.Equal("not found, offline", failed.ErrorMessages);
        }

        [Fact]
        public void UserIsBlockedWhenInactive()
        {
            Assert.True(new User { Active = false }.Blocked);
            Assert.False(new User { Active = true }.Blocked);
        }

        [Fact]
        public void UpdateBaseStartsAtZeroAndPrintsInvariantCoordinates()
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("nl-NL");
            try
            {
                var update = new TourUpdate();
                Assert.Equal(0, update.Location.Latitude);
                update.Location = new Location(52.1234567, 4.9);
                Assert.StartsWith("(lon: 4.90000, lat: 52.12346)", update.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void GeoCoordinateTextRoundTripsAndBadTextGivesOrigin()
        {
            var text = new GeoCoordinate { Latitude = 52.1234567, Longitude = 4.1234567 }.SerializeToText();
            Assert.Equal("52.12346~4.12346", text);
            Assert.Equal(4.12346, GeoCoordinate.DeserializeFromText(text).Longitude);
            Assert.Equal(0, GeoCoordinate.DeserializeFromText("52.1").Latitude);
        }

        [Fact]
        public void PermissionIsFoundByItsRequestCodeOnly()
        {
            Assert.Same(Permission.Camera, Permission.FromRequestCode(Permission.Camera.RequestCode));
            Assert.Null(Permission.FromRequestCode(99));
        }
    }
}
