using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Example;
using Ixrono.Argus.Stubs.Server;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>Jobs 19–23: what runs while a tour runs (GPS, message pull and notifications, traffic, beacons) and the hub's pop-ups.</summary>
    [Collection("Mvx")]
    public class JobBackgroundTests
    {
        private const string TourT1003 = "55555555-0000-0000-0000-000000001003";

        /// <summary>The server stores the message and pushes it to the driver over the hub (ShowUserMessage).</summary>
        private static async Task PushUserMessage(AppHost host, string text, int priority = 2)
        {
            using var http = new HttpClient();
            var body = new JObject { ["customMessage"] = text, ["priority"] = priority, ["type"] = 1, ["tour"] = new JObject { ["id"] = TourT1003 } };
            (await http.PostAsync($"{host.Environment}/_push?user=driver1&method=ShowUserMessage", new StringContent(body.ToString(), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
            await host.SettleAsync();
        }

        private static async Task<JObject> WaitForState(AppHost host, Func<JObject, bool> condition, double seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            var state = JObject.Parse(await host.ServerState());
            while (!condition(state) && DateTime.UtcNow < end)
            {
                await Task.Delay(500);
                state = JObject.Parse(await host.ServerState());
            }
            return state;
        }

        private static JToken Message(JObject state, string text) => state["userMessages"]!.Single(m => (string)m["customMessage"] == text);

        [Fact]
        public async Task AGpsFixOfTheRunningTourIsSentAsATourUpdate()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Gps(52.05, 4.95);

            var update = Assert.Single(JObject.Parse(await host.ServerState())["tourUpdates"]!);
            Assert.Equal(("T-1003", 52.05, 4.95, "TRUCK1"),
                ((string)update["tourId"], (double)update["location"]!["latitude"]!, (double)update["location"]!["longitude"]!, (string)update["vehicle"]!["code"]));
        }

        [Fact]
        public async Task ThePullOpensAnUnreadHighPriorityMessageOfTheFocusedTour()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");
            await host.Shown<TourDetailsViewModel>();
            await PushUserMessage(host, "Urgent: call the office", priority: 1);

            var chat = await host.Shown<UserMessageViewModel>();
            Assert.True(chat.ImportantMessage);
            Assert.Contains(chat.Messages, m => m.Message == "Urgent: call the office");
            var state = await WaitForState(host, s => (int)Message(s, "Urgent: call the office")["status"]! == 3, 5);
            Assert.All(state["userMessages"]!, m => Assert.Equal(3, (int)m["status"]!));
        }

        [Fact]
        public async Task AUserMessageNotificationIsMarkedReadOrShownFromItsActions()
        {
            // A control tower that notifies instead of leaving the messages to the pull.
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            seed["controlTowers"]![0]!["settings"]!["disableUserMessageNotifications"] = false;
            var seedPath = Path.Combine(Path.GetTempPath(), "argus-seed-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(seedPath, seed.ToString());
            await using var server = await StubServer.StartAsync(seedPath: seedPath);
            File.Delete(seedPath);
            await using var host = await AppSession.SignedInAsync(serverUrl: server.Urls.First());

            await PushUserMessage(host, "Gate 5 is open again");
            await PushUserMessage(host, "Unload at dock 2");
            var notifications = AndroidHost.NotificationManager.Notifications;
            var first = notifications.Single(n => n.Value.ContentText == "Gate 5 is open again").Key;
            var second = notifications.Single(n => n.Value.ContentText == "Unload at dock 2").Key;
            Assert.Equal(6, (int)Message(JObject.Parse(await host.ServerState()), "Unload at dock 2")["status"]!);

            Assert.True(AndroidHost.TapNotification(first, 0));
            await host.SettleAsync();
            Assert.False(notifications.ContainsKey(first));
            Assert.IsType<MainViewModel>(host.ViewModel);

            Assert.True(AndroidHost.TapNotification(second, 1));
            var chat = await host.Shown<UserMessageViewModel>();
            Assert.False(notifications.ContainsKey(second));
            Assert.Contains(chat.Messages, m => m.Message == "Unload at dock 2");
            var state = JObject.Parse(await host.ServerState());
            Assert.Equal((3, 3), ((int)Message(state, "Gate 5 is open again")["status"]!, (int)Message(state, "Unload at dock 2")["status"]!));
        }

        [Fact]
        public async Task TrafficWarningsOfAnAcceptedTourAreNotifiedAndSpokenInDutch()
        {
            await using var host = await AppSession.SignedInAsync("driver2", "pass2", 1);
            await host.Run("OpenSettingsCommand");
            var settings = Assert.IsType<SettingsViewModel>(host.ViewModel);
            settings.SelectedLanguage = settings.Languages.Single(l => l.Id == "nl");
            await host.Set("UseTextToSpeech", "true");
            await host.Back();
            Assert.Empty(AndroidHost.NotificationManager.Notifications);

            await host.Run("OpenToursViewModel.Source[2].AcceptCommand");
            await host.Answer(true);
            await host.Run("YesCommand");

            await host.Shown<TourDetailsViewModel>();
            Assert.Contains(AndroidHost.NotificationManager.Notifications.Values, n => n.ContentTitle == "Traffic jam on the A12 near Utrecht");
            Assert.Contains(Xamarin.Essentials.TextToSpeech.Spoken, u => u.Text == "Traffic jam on the A12 near Utrecht");
        }

        [Fact]
        public async Task BeaconsInRangeAreReportedForTheRunningTour()
        {
            // A beacon in range; the phone's Bluetooth comes on once the truck has a position.
            await using var host = await AppHost.StartAsync();
            await host.Beacon("ARGUS-0001", -60);
            await host.SignIn();
            await host.Gps(51.885, 4.43);
            await host.Bluetooth(true);

            // Reports are sent once a minute; meanwhile the truck keeps reporting its position.
            var end = DateTime.UtcNow.AddSeconds(90);
            JObject state;
            do
            {
                await host.Gps(51.885, 4.43);
                state = JObject.Parse(await host.ServerState());
            } while (!state["beacons"]!.Any() && DateTime.UtcNow < end);
            // The app sends the reports with the models' own (Pascal case) names.
            var report = state["beacons"]!.SelectMany(b => b).First(r => (string)r.SelectToken("Tour.TourId") == "T-1003");
            var beacon = report["Beacons"]!.Single();
            Assert.Equal(("ARGUS-0001", -60, "T-1003-1", "TRUCK1"),
                ((string)beacon["Name"], (int)beacon["Rssi"], (string)beacon["ActivityId"], (string)report.SelectToken("Vehicle.Code")));
        }

        [Fact]
        public async Task HubMessagesPopUpAreConfirmedAndUserMessagesJoinTheOpenChat()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Hub("Please call the office");
            var alert = host.Dialogs.Alerts.Last();
            Assert.Equal("Please call the office", alert.Message);
            var state = await WaitForState(host, s => s["hubConfirmations"]!.Any(), 5);
            Assert.Equal("driver1", (string)Assert.Single(state["hubConfirmations"]!)["user"]);

            await host.Run("AllUserMessageCommand");
            await host.Run("SelectUserMessageThreadCommand", "AllMessages[0]");
            var chat = Assert.IsType<UserMessageViewModel>(host.ViewModel);
            await PushUserMessage(host, "Dock 4 is free");
            Assert.Equal("Dock 4 is free", chat.Messages.Last().Message);
        }
    }
}
