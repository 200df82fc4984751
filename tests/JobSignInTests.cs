/*
 * Covers the first start through the licence screen, signing in and choosing a vehicle, the
 * sign-in error alerts, and signing out. It also calls IAuthenticationService and IRestConfig
 * directly. Tests start either a bare AppHost, which opens on the licence, or an AppSession that
 * is already signed in. The licence test gives its host a temporary data directory of its own, so
 * a second start can read what the first one stored. Results are checked in the Mvx container's
 * services, in IFileStorageService, in the presenter's Android activities and in the test server's
 * JSON state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Webkit;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid;
using Ixrono.Argus.App.Droid.Views;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Example;
using Ixrono.Argus.Models;
using MvvmCross;
using MvvmCross.Plugin.File;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>Jobs 1–3 and 18 (licence, sign-in, vehicle, sign-out), the sign-in errors, and sign-in through 006's REST services.</summary>
    [Collection("Mvx")]
    public class JobSignInTests
    {
        /// <summary>
        /// Expression-bodied, so storage is resolved from the container each time it is read.
        /// </summary>
        private static IFileStorageService Storage => Mvx.IoCProvider.Resolve<IFileStorageService>();

        [Fact]
        public async Task AcceptingTheLicenceInDutchStoresTheLanguageShowsTheDutchLicenceAndClearsTheStackToLogin()
        {
            // A unique directory per run: the restart at the end sees this test's stored
            // acceptance and nothing left by other tests.
            var data = Path.Combine(Path.GetTempPath(), "argus-" + Guid.NewGuid().ToString("N"));
            var host = await AppHost.StartAsync(dataDir: data);
            var eula = Assert.IsType<EulaViewModel>(host.ViewModel);
            // Chooses the second entry of Languages by path; the asserts below show it is Dutch.
            await host.Set("SelectedLanguage", "Languages[1]");

            Assert.Equal("nl", Storage.RetrieveObject<Language>()?.Id);
            // The view follows the view model's language through its binding.
            var view = Assert.IsType<EulaView>(host.Presenter.CurrentActivity);
            var url = view.FindViewById<WebView>(Resource.Id.EulaViewContent).Url;
            Assert.Equal("file:///android_asset/Licenses/EULA_nl.html", url);
            // The URL alone would pass even with no such file, so the asset is also checked in the
            // build output.
            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", "Licenses", "EULA_nl.html")));

            // EulaView's accept button asks for location; the answer reaches EulaView.OnRequestPermissionsResult.
            var appInfo = Mvx.IoCProvider.Resolve<IAppInfoPlugin>();
            await host.Click("EulaViewAccept");
            var request = Assert.Single(AndroidHost.PermissionRequests);
            Assert.Equal(new[] { Manifest.Permission.AccessFineLocation }, request.Permissions);
            Assert.Equal(11, request.RequestCode);
            // Denying the request shows the AccessDeniedLocation alert and leaves the licence view
            // in place.
            AndroidHost.AnswerPermissionRequest(false);
            Assert.Equal("AccessDeniedLocation".Translate(), Assert.Single(host.Dialogs.Alerts).Message);
            Assert.IsType<EulaView>(host.Presenter.CurrentActivity);

            await host.Click("EulaViewAccept");
            // Granting on a second try moves on to sign-in, stores EulaAccepted and leaves
            // LoginView as the only view.
            AndroidHost.AnswerPermissionRequest(true);
            await host.Shown<LoginViewModel>();
            Assert.True(appInfo.HasPermission(Permission.Location));
            Assert.True(Storage.RetrieveBoolean(StorageKeys.EulaAccepted));
            Assert.IsType<LoginView>(Assert.Single(host.Presenter.ViewStack));

            // The next start goes straight to sign-in.
            await host.DisposeAsync();
            await using var restarted = await AppHost.StartAsync(dataDir: data);
            await restarted.Shown<LoginViewModel>();
        }

        [Fact]
        public async Task SigningInAndChoosingAVehicleStoresTheSessionAndShowsTheMainScreen()
        {
            await using var host = await AppHost.StartAsync();
            // The licence is accepted and its permission prompt answered before the login fields
            // are filled in.
            await host.Run("AcceptCommand");
            await host.Answer(true);
            await host.Set("Environment", host.Environment);
            await host.Set("Username", "driver1");
            await host.Set("Password", "pass1");
            await host.Run("LoginCommand");
            // Two prompts after LoginCommand are answered yes before the vehicle list appears.
            await host.Answer(true);
            await host.Answer(true);

            // Job 2: GET /hi and GET /simplehello passed; the vehicles come from GET /vehicles.
            var select = await host.Shown<SelectVehicleViewModel>();
            Assert.Equal(new[] { "TRUCK1", "TRUCK2" }, select.Source.Select(v => v.Vehicle.Code));
            var restConfig = Mvx.IoCProvider.Resolve<IRestConfig>();
            Assert.Equal((host.ServerUrl, "test", "driver1"), (restConfig.Url, restConfig.Environment, restConfig.Credentials.UserName));
            Assert.Equal(host.Environment, Storage.RetrieveText(StorageKeys.Environment));
            // No user is stored until a vehicle has been chosen.
            Assert.Null(Storage.RetrieveObject<ReadOnlyUser>());

            // Job 3: GET /hello completes the sign-in and its answer is stored.
            await host.Run("Source[1].SelectVehicleCommand");
            await host.Answer(true);
            var main = await host.Shown<MainViewModel>();
            Assert.IsType<MainView>(Assert.Single(host.Presenter.ViewStack));
            Assert.Equal(("driver1", "TRUCK2"), (main.User.Username, main.Vehicle.Code));
            Assert.Equal("TRUCK2", Storage.RetrieveObject<Vehicle>().Code);
            Assert.NotEmpty(Storage.RetrieveObject<List<ControlTowerApp>>().Single().Settings.DynamicFields);
            // Standard messages are stored with the priority names the server gave.
            Mvx.IoCProvider.Resolve<IMvxFileStore>().TryReadTextFile("A2T/ControlTowerApp.json", out var towers);
            // Distinct and sorted, so the check does not depend on how many messages each priority
            // has or their order.
            Assert.Equal(new[] { "High", "Low", "Medium" }, JArray.Parse(towers).SelectTokens("[*].Settings.UserMessagesStandard[*].Priority").Select(p => (string)p).Distinct().OrderBy(p => p));
            Assert.NotNull(Storage.RetrieveObject<ControlTowerSettingsBase>());
            Assert.NotNull(Mvx.IoCProvider.Resolve<IApplicationSettings>().AppSettings);
            Assert.Contains("NL", Storage.RetrieveObject<Translations>().Keys);
            Assert.NotNull(Storage.RetrieveText(StorageKeys.LastUpdated));
        }

        [Theory]
        [InlineData("/test", "", "pass1", "Fill in the username.")]
        [InlineData("/nowhere", "driver1", "pass1", "The environment is unknown.")]
        [InlineData("/test", "driver1", "wrong", "The username or password is wrong.")]
        public async Task ASignInErrorIsShownAsAnAlertAndNothingIsStored(string environment, string username, string password, string message)
        {
            await using var host = await AppHost.StartAsync();
            await host.Run("AcceptCommand");
            await host.Answer(true);
            // The environment is the server's URL plus the case's path, so only the path varies.
            await host.Set("Environment", host.ServerUrl + environment);
            await host.Set("Username", username);
            await host.Set("Password", password);
            await host.Run("LoginCommand");
            await host.Answer(true);
            await host.Answer(true);

            // Last alert, since other alerts may come before the error.
            Assert.Equal(message, host.Dialogs.Alerts.Last().Message);
            Assert.IsType<LoginViewModel>(host.ViewModel);
            // Neither user, vehicle nor last-updated stamp is stored after a failed sign-in.
            Assert.Null(Storage.RetrieveObject<ReadOnlyUser>());
            Assert.Null(Storage.RetrieveObject<Vehicle>());
            Assert.Null(Storage.RetrieveText(StorageKeys.LastUpdated));
        }

        [Fact]
        public async Task SigningOutStopsTheServicesClearsTheCredentialsAndShowsLogin()
        {
            await using var host = await AppSession.SignedInAsync();
            // While signed in, the server's hub lists driver1 and location tracking is running.
            Assert.Contains("driver1", (JArray)JObject.Parse(await host.ServerState())["hubUsers"]!);
            Assert.True(Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().Started);

            await host.Run("LogOutCommand");
            await host.Run("YesCommand");

            var login = await host.Shown<LoginViewModel>();
            Assert.IsType<LoginView>(Assert.Single(host.Presenter.ViewStack));
            // The username survives sign-out; the credentials, tours, tracking and hub entry do
            // not.
            Assert.Equal("driver1", login.Username);
            Assert.Null(Mvx.IoCProvider.Resolve<IRestConfig>().Credentials);
            Assert.Null(Mvx.IoCProvider.Resolve<IUpdateService>().Tours);
            Assert.False(Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().Started);
            Assert.Empty((JArray)JObject.Parse(await host.ServerState())["hubUsers"]!);
        }

        [Fact]
        public async Task AnEnvironmentWhoseHiAnswersWithAJsonBodyExistsAndAnEmptyOneIsProduction()
        {
            await using var host = await AppHost.StartAsync();
            using var server = new HeldServer();
            // The check is started but not awaited; the held server then receives its request to
            // /test/hi and answers with a JSON body before the result is awaited.
            var check = Mvx.IoCProvider.Resolve<IAuthenticationService>().CheckEnvironmentExists(server.Url + "/test");
            HeldServer.Answer((await server.Next("/test/hi")).Context, "{\"message\": \"hi\"}");
            Assert.True(await check);

            // An empty environment is production, with a client of its own.
            var config = Mvx.IoCProvider.Resolve<IRestConfig>();
            // An empty environment switches the client's base URL to the settings' ProdUrl.
            config.Environment = "";
            Assert.Equal(new Uri(Mvx.IoCProvider.Resolve<IApplicationSettings>().ProdUrl), config.GetClient().BaseUrl);
        }

        [Fact]
        public async Task LoginWithAVehicleTheServerDoesNotKnowIsRefusedAndStoresNothing()
        {
            await using var host = await AppHost.StartAsync();
            var authentication = Mvx.IoCProvider.Resolve<IAuthenticationService>();
            Assert.True(await authentication.CheckEnvironmentExists(host.Environment));
            // The environment check and SimpleLogin succeed, so the refusal below comes from the
            // vehicle alone.
            Assert.True(await authentication.SimpleLogin(host.Environment, "driver1", "pass1"));

            // An unknown vehicle is reported as WrongPasswordOrVehicle, and neither vehicle nor
            // user is stored.
            Assert.Equal(AuthenticationResult.WrongPasswordOrVehicle, await authentication.Login("NO-SUCH-TRUCK"));
            Assert.Null(Storage.RetrieveObject<Vehicle>());
            Assert.Null(Storage.RetrieveObject<ReadOnlyUser>());
        }
    }
}
