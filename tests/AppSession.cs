using System;
using System.IO;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Example;
using Ixrono.Argus.Stubs.Server;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>The app started as the example starts it, driven as a user would.</summary>
    internal static class AppSession
    {
        /// <summary>Accepts the licence, signs in with the seed's driver and picks a vehicle: the main screen shows.</summary>
        public static async Task<AppHost> SignedInAsync(string username = "driver1", string password = "pass1", int vehicle = 0, string serverUrl = null)
            => await (await AppHost.StartAsync(serverUrl)).SignIn(username, password, vehicle);

        /// <summary>The same on a started app.</summary>
        public static async Task<AppHost> SignIn(this AppHost host, string username = "driver1", string password = "pass1", int vehicle = 0)
        {
            await host.Run("AcceptCommand");
            await host.Answer(true);
            await host.Set("Environment", host.Environment);
            await host.Set("Username", username);
            await host.Set("Password", password);
            await host.Run("LoginCommand");
            await host.Answer(true);
            await host.Answer(true);
            await host.Run($"Source[{vehicle}].SelectVehicleCommand");
            await host.Answer(true);
            Assert.IsType<MainViewModel>(host.ViewModel);
            return host;
        }

        /// <summary>Starts a stand-in server seeded from a copy of the seed that change alters.</summary>
        public static async Task<WebApplication> ServerSeededWith(Action<JObject> change)
        {
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            change(seed);
            var seedPath = Path.Combine(Path.GetTempPath(), "argus-seed-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(seedPath, seed.ToString());
            var server = await StubServer.StartAsync(seedPath: seedPath);
            File.Delete(seedPath);
            return server;
        }

        /// <summary>Opens the settings and picks Dutch there.</summary>
        public static async Task OpenSettingsInDutch(this AppHost host)
        {
            await host.Run("OpenSettingsCommand");
            var settings = Assert.IsType<SettingsViewModel>(host.ViewModel);
            await host.Set("SelectedLanguage", $"Languages[{settings.Languages.FindIndex(l => l.Id == "nl")}]");
        }

        /// <summary>Waits until the top view model is a T.</summary>
        public static async Task<T> Shown<T>(this AppHost host, double seconds = 10) where T : class
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!(host.ViewModel is T) && DateTime.UtcNow < end)
                await Task.Delay(50);
            return host.ViewModel as T ?? throw new TimeoutException($"{typeof(T).Name} not shown; on top: {host.ViewModel}");
        }
    }
}
