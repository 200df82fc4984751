using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Plugins.Droid;
using Ixrono.Argus.Example;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>Jobs 19–23: what runs while a tour runs (GPS, message pull and notifications, traffic, beacons) and the hub's pop-ups.</summary>
    [Collection("Mvx")]
    public class JobBackgroundTests
    {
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

        /// <summary>The signed-in driver has no vehicle known for the seconds, so the services' passes fail meanwhile.</summary>
        private static async Task WithoutAVehicleFor(double seconds)
        {
            var auth = Mvx.IoCProvider.Resolve<IAuthenticationService>();
            var vehicle = auth.Vehicle;
            auth.Vehicle = null;
            await Task.Delay(TimeSpan.FromSeconds(seconds));
            auth.Vehicle = vehicle;
        }

        private static JToken Message(JObject state, string text) => state["userMessages"]!.Single(m => (string)m["customMessage"] == text);

        [Fact]
        public async Task AGpsFixOfTheRunningTourIsSentAsATourUpdate()
        {
            // On Android 8.0 (API 26) the tracking service's foreground notification already needs its channel.
            await using var host = await AppHost.StartAsync();
            AndroidHost.SdkInt = Android.OS.BuildVersionCodes.O;
            await host.SignIn();
            var service = AndroidHost.Services[typeof(LocationService)];
            Assert.NotNull(AndroidHost.NotificationManager.Notifications[service.ForegroundId!.Value].ContentTitle);
            await host.Gps(52.05, 4.95);

            var update = Assert.Single(JObject.Parse(await host.ServerState())["tourUpdates"]!);
            Assert.Equal(("T-1003", 52.05, 4.95, "TRUCK1"),
                ((string)update["tourId"], (double)update["location"]!["latitude"]!, (double)update["location"]!["longitude"]!, (string)update["vehicle"]!["code"]));
        }

        [Fact]
        public async Task AnUpdateQueuedWhileTheGpsUpdatesAreSentStaysQueued()
        {
            await using var host = await AppSession.SignedInAsync();
            using var server = new HeldServer();
            Mvx.IoCProvider.Resolve<IRestConfig>().Environment = server.Url + "/test";
            List<TourUpdate> Queue() => Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<List<TourUpdate>>("tourUpdates");

            AndroidHost.FeedLocation(52.05, 4.95);
            var (held, _) = await server.Next("/tour/update");
            // An arrival is queued while the fix waits for the server.
            Mvx.IoCProvider.Resolve<IUpdateService>().AddUpdate("tourUpdates", new TourUpdate { TypeOfTourUpdate = TourUpdateType.ArrivalUpdate, Timestamp = DateTime.Now });
            HeldServer.Answer(held, "{\"value\": true}");

            // A read while the app rewrites the file finds it empty (null), so the wait goes on past it.
            List<TourUpdate> queue;
            var end = DateTime.UtcNow.AddSeconds(10);
            while ((queue = Queue())?.Any(u => u.TypeOfTourUpdate == TourUpdateType.CurrentLocation) != false && DateTime.UtcNow < end)
                await Task.Delay(100);
            Assert.Equal(new[] { TourUpdateType.ArrivalUpdate }, queue?.Select(u => u.TypeOfTourUpdate));
        }

        [Fact]
        public async Task ThePullOpensAnUnreadHighPriorityMessageOfTheFocusedTour()
        {
            // A control tower that leaves the messages to the pull instead of notifying.
            await using var server = await AppSession.ServerSeededWith(seed => seed["controlTowers"]![0]!["settings"]!["disableUserMessageNotifications"] = true);
            await using var host = await AppSession.SignedInAsync(serverUrl: server.Urls.First());
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");
            await host.Shown<TourDetailsViewModel>();

            // A pass that fails (no vehicle known for a moment) lets a later Start poll again, and a
            // Stop and Start while the loop waits leave one loop (one pass every 3 s).
            var pull = Mvx.IoCProvider.Resolve<IUserMessagePullService>();
            await WithoutAVehicleFor(4);
            var passes = 0;
            pull.UpdateUnReadUserMessages += (tour, activity) => Interlocked.Increment(ref passes);
            pull.Start();
            for (var end = DateTime.UtcNow.AddSeconds(5); passes == 0 && DateTime.UtcNow < end;)
                await Task.Delay(100);
            Assert.NotEqual(0, passes);
            pull.Stop();
            pull.Start();
            Interlocked.Exchange(ref passes, 0);
            await Task.Delay(TimeSpan.FromSeconds(7.5));
            Assert.InRange(passes, 1, 3);

            await host.Message("High", "Urgent: call the office");

            var chat = await host.Shown<UserMessageViewModel>();
            Assert.True(chat.ImportantMessage);
            Assert.Contains(chat.Messages, m => m.Message == "Urgent: call the office");
            var state = await WaitForState(host, s => (int)Message(s, "Urgent: call the office")["status"]! == 3, 5);
            Assert.All(state["userMessages"]!, m => Assert.Equal(3, (int)m["status"]!));
        }

        [Fact]
        public async Task AUserMessageNotificationIsMarkedReadOrShownFromItsActions()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Message("Medium", "Gate 5 is open again");
            await host.Message("Low", "Unload at dock 2");
            var notifications = AndroidHost.NotificationManager.Notifications;
            var first = notifications.Single(n => n.Value.ContentText == "Gate 5 is open again").Key;
            var second = notifications.Single(n => n.Value.ContentText == "Unload at dock 2").Key;
            // Seen (Viewed) once notified.
            Assert.Equal(6, (int)Message(JObject.Parse(await host.ServerState()), "Unload at dock 2")["status"]!);

            await host.Tap(first, "Mark as read");
            Assert.False(notifications.ContainsKey(first));
            Assert.IsType<MainViewModel>(host.ViewModel);

            await host.Tap(second, "Show");
            var chat = await host.Shown<UserMessageViewModel>();
            Assert.False(notifications.ContainsKey(second));
            Assert.Contains(chat.Messages, m => m.Message == "Unload at dock 2");
            var state = JObject.Parse(await host.ServerState());
            Assert.Equal((3, 3), ((int)Message(state, "Gate 5 is open again")["status"]!, (int)Message(state, "Unload at dock 2")["status"]!));
        }

        [Fact]
        public async Task ATrafficWarningNearThePositionIsNotifiedAndSpokenInDutchAndNoneFarFromIt()
        {
            const string jam = "Traffic jam on the A28 near Zwolle";
            bool Warned() => AndroidHost.NotificationManager.Notifications.Values.Any(n => n.ContentTitle == jam);
            // T-1003's stops lie over 25 km from the jam, so the request sent at sign-in, without a position, gets nothing.
            await using var host = await AppSession.SignedInAsync();
            await host.Message("Medium", "Gate 5 is open again");
            await host.OpenSettingsInDutch();
            await host.Set("UseTextToSpeech", "true");
            await host.Back();

            // Warnings are fetched every 10 s (the seed's interval): none at the depot in Rotterdam, the jam's near Zwolle.
            await host.Gps(51.885, 4.43);
            await Task.Delay(TimeSpan.FromSeconds(12));
            Assert.False(Warned());
            // A pass that fails (no vehicle known for a moment) does not end the polling.
            await WithoutAVehicleFor(11);
            await host.Gps(52.5, 6.1);
            for (var end = DateTime.UtcNow.AddSeconds(15); !Warned() && DateTime.UtcNow < end;)
                await Task.Delay(250);
            Assert.True(Warned());
            Assert.Contains(Xamarin.Essentials.TextToSpeech.Spoken, u => u.Text == jam);
            // The warning leaves the message's notification, which still opens the message.
            await host.Tap(AndroidHost.NotificationManager.Notifications.Single(n => n.Value.ContentText == "Gate 5 is open again").Key, "Show");
            Assert.Contains((await host.Shown<UserMessageViewModel>()).Messages, m => m.Message == "Gate 5 is open again");
        }

        [Fact]
        public async Task BeaconsInRangeAreReportedForTheRunningTour()
        {
            // A beacon in range; the phone's Bluetooth comes on before the truck has a position, so
            // the first scan finds the beacon without one.
            await using var host = await AppHost.StartAsync();
            await host.Beacon("ARGUS-0001", -60, "0AFF");
            await host.SignIn();
            await host.Bluetooth(true);
            await Task.Delay(TimeSpan.FromSeconds(2));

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
            Assert.Equal(("ARGUS-0001", -60, "0AFF", "T-1003-1", "TRUCK1"),
                ((string)beacon["Name"], (int)beacon["Rssi"], (string)beacon["ServiceData"]![0], (string)beacon["ActivityId"], (string)report.SelectToken("Vehicle.Code")));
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
            await host.Message("Medium", "Dock 4 is free");
            Assert.Equal("Dock 4 is free", chat.Messages.Last().Message);
        }

        [Fact]
        public async Task AHubPopUpClosedAfterTheHubStoppedLetsTheNextOneShow()
        {
            // The driver leaves a pop-up open while the hub stops and starts again, then closes it.
            await using var host = await AppSession.SignedInAsync();
            var open = new OpenAlerts(host.Dialogs);
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(open);
            await host.Hub("Please call the office");
            for (var end = DateTime.UtcNow.AddSeconds(5); !open.Alerts.Any() && DateTime.UtcNow < end;)
                await Task.Delay(250);
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(host.Dialogs);
            var rpc = Mvx.IoCProvider.Resolve<IRPCService>();
            rpc.Stop();
            Assert.Single(open.Alerts).OnAction();
            await rpc.Start();

            var shown = host.Dialogs.Alerts.Count;
            await host.Hub("Dock 4 is free");
            for (var end = DateTime.UtcNow.AddSeconds(5); host.Dialogs.Alerts.Count == shown && DateTime.UtcNow < end;)
                await Task.Delay(250);
            Assert.Equal("Dock 4 is free", host.Dialogs.Alerts.Last().Message);
        }

        /// <summary>Keeps each alert open until the test closes it; confirms and progress go on as before.</summary>
        private sealed class OpenAlerts : IUserDialogs
        {
            private readonly IUserDialogs _dialogs;
            public OpenAlerts(IUserDialogs dialogs) => _dialogs = dialogs;
            public List<AlertConfig> Alerts { get; } = new List<AlertConfig>();
            public IDisposable Alert(AlertConfig config) { Alerts.Add(config); return null; }
            public IDisposable Confirm(ConfirmConfig config) => _dialogs.Confirm(config);
            public IProgressDialog Progress(ProgressDialogConfig config) => _dialogs.Progress(config);
        }
    }
}
