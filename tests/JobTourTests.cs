using System.Linq;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    [Collection("Mvx")]
    public class JobTourTests
    {
        [Fact]
        public async Task AcceptingAnOpenTourShowsItsDetailsAndTheServerKeepsItAccepted()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Run("OpenToursViewModel.Source[1].AcceptCommand");
            await host.Run("YesCommand");

            var details = await host.Shown<TourDetailsViewModel>();
            Assert.Equal("T-1001", details.TourId);
            var tour = JObject.Parse(await host.ServerState())["tours"]!.Children().First(t => (string)t["tourId"] == "T-1001");
            Assert.Equal(1, (int)tour["status"]!);
        }
    }
}
