/*
 * Each test signs in through AppSession, drives view-model commands by property path, then checks
 * the shown view models, services resolved from the Mvx IoC container, and the test server's JSON
 * state. Tours reads the current tour ids out of a main list, and HeldServer holds each posted
 * departure until the test answers it, so two posts can overlap. Every test belongs to the "Mvx"
 * collection, so xUnit runs them one after another with the rest of that collection instead of in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Android;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Views;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models.Requests;
using MvvmCross;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>Jobs 4–6 and 24: the tour lists, accepting a tour, its details and map, the tracking notification; the queued posts of 006's REST services.</summary>
    [Collection("Mvx")]
    public class JobTourTests
    {
        /// <summary>
        /// Rows with a null Item are skipped, so only rows that carry a tour count, in the order of
        /// Source.
        /// </summary>
        private static string[] Tours(MainViewModel main) => main.Source.Where(r => r.Item != null).Select(r => r.Item.TourId).ToArray();

        [Fact]
        public async Task MyToursAndAllToursFilterOnTheVehicleAndRefreshFromTheServer()
        {
            // await using disposes the signed-in host when the test ends, whichever assertion
            // fails.
            await using var host = await AppSession.SignedInAsync();
            var main = (MainViewModel)host.ViewModel;
            // The default sign-in opens on the driver's own tours, which hold T-1003 only.
            Assert.Equal(new[] { "T-1003" }, Tours(main));
            await host.Run("AllToursCommand");
            Assert.Equal(new[] { "T-1001", "T-1002" }, Tours(main));

            // Besides narrowing the list, the filter must be stored in IInternalSettings, which
            // the next assertion reads back.
            await host.Set("FilterOnVehicle", "true");
            Assert.Equal(new[] { "T-1001" }, Tours(main));
            Assert.True(Mvx.IoCProvider.Resolve<IInternalSettings>().FilterOnVehicle);
            await host.Set("FilterOnVehicle", "false");
            Assert.Equal(new[] { "T-1001", "T-1002" }, Tours(main));

            // Another driver accepts T-1002 on the server; a refresh (at most one per 5 s) drops it from the open tours.
            using var http = new HttpClient();
            // The request goes straight to the server under the second driver's Basic credentials,
            // bypassing the app under test.
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes("driver2:pass2")));
            // Source[2] is taken as T-1002's row, so this index depends on the row layout of the
            // all-tours list.
            var accept = new JObject { ["data"] = new JObject { ["tourId"] = main.Source[2].Item.Id, ["userId"] = "11111111-0000-0000-0000-000000000002", ["vehicleId"] = "22222222-0000-0000-0000-000000000002" } };
            (await http.PostAsync(host.Environment + "/tour/accept", new StringContent(accept.ToString(), Encoding.UTF8, "application/json"))).EnsureSuccessStatusCode();
            // Refresh is repeated until the list shrinks or 15 s pass, which is longer than the
            // refresh limit; the assertion below then reports a list that never changed.
            for (var end = DateTime.UtcNow.AddSeconds(15); Tours(main).Length > 1 && DateTime.UtcNow < end;)
                await host.Run("RefreshCommand");
            Assert.Equal(new[] { "T-1001" }, Tours(main));
        }

        [Fact]
        public async Task AcceptingAnOpenTourShowsItsDetailsStartsTheTourServicesAndTheServerKeepsItAccepted()
        {
            // driver2 has no accepted tour, so nothing runs before the accept.
            await using var host = await AppSession.SignedInAsync("driver2", "pass2", 1);
            // Geolocation must not run before any tour is accepted, so the later Started check
            // proves the accept started it.
            Assert.False(Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().Started);
            await host.Run("OpenToursViewModel.Source[2].AcceptCommand");
            // Both Answer(true) and YesCommand are needed before the details screen is awaited.
            await host.Answer(true);
            await host.Run("YesCommand");

            var details = await host.Shown<TourDetailsViewModel>();
            Assert.Equal(("T-1002", "Accepted"), (details.TourId, details.TourStatus));
            // The server's tours are searched by tourId, so the check does not depend on their
            // order.
            var tour = JObject.Parse(await host.ServerState())["tours"]!.Children().First(t => (string)t["tourId"] == "T-1002");
            // The server record must name the accepting driver and vehicle code as well as its
            // status.
            Assert.Equal((1, "driver2", "TRUCK2"), ((int)tour["status"]!, (string)tour["user"]!["username"], (string)tour["vehicle"]!["code"]));
            Assert.True(Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().Started);
            // Notification id 2 is the one the other tests tap as the tracking notification.
            Assert.True(AndroidHost.NotificationManager.Notifications.ContainsKey(2));
        }

        [Fact]
        public async Task TheTourDetailsListTheStopsAndTheMapShowsTheNextStopAndTheDrivenTrack()
        {
            await using var host = await AppSession.SignedInAsync();
            // With T-1001 accepted too, two tours run: each fix is still one point of the driven track.
            await host.Run("OpenToursViewModel.Source[1].AcceptCommand");
            await host.Run("YesCommand");
            await host.Shown<TourDetailsViewModel>();
            // Back leaves the details opened by the accept, so the next command runs on the lists
            // again.
            await host.Back();
            // Row 1 of the accepted tours is the tour whose details are asserted below, T-1003.
            await host.Run("AcceptedToursViewModel.Source[1].ShowDetailsCommand");

            var details = await host.Shown<TourDetailsViewModel>();
            Assert.Equal(("T-1003", "Accepted", "Deliver at gate 3"), (details.TourId, details.TourStatus, details.Activities[1].Notes));
            Assert.Equal(new[] { "1. Depot Rotterdam", "2. Supermarkt Utrecht", "3. Bouwmarkt Amersfoort" }, details.Activities.Select(a => a.ActivityName));

            // The fix is sent before the map opens and still becomes the track's first point.
            await host.Gps(51.9, 4.5);
            await host.Run("MapCommand");
            var map = await host.Shown<MapViewModel>();
            // The next stop is T-1003's first activity, while FutureLocations holds only the two
            // stops after it.
            Assert.Equal((51.885, 4.43), (map.NextActivityLocation.Latitude, map.NextActivityLocation.Longitude));
            Assert.Equal(new[] { 52.092, 52.155 }, map.FutureLocations.Select(l => l.Latitude));
            Assert.Equal(new[] { 51.9 }, map.TourUpdates.Select(u => u.Location.Latitude));
            await host.Gps(52.0, 5.0);
            // A fix arriving while the map is shown is appended to the track already on screen.
            Assert.Equal(new[] { 51.9, 52.0 }, map.TourUpdates.Select(u => u.Location.Latitude));
            // Resumed under the tracking notification's screen, the map still adds each fix once.
            await host.Tap(2);
            // Tapping the notification must resume the same map instance rather than build a new
            // one.
            Assert.Same(map, host.ViewModel);
            // The count is read instead of fixed, so only the single added point is checked.
            var shown = map.TourUpdates.Count;
            await host.Gps(52.1, 5.1);
            Assert.Equal(shown + 1, map.TourUpdates.Count);
            await host.Back();
            // Back from the map returns to the same details instance opened earlier.
            Assert.Same(details, host.ViewModel);

            // Closed by the system, the map takes no more fixes.
            await host.Run("MapCommand");
            map = await host.Shown<MapViewModel>();
            // After Close, the count is taken again and must stay the same, so the closed map
            // drops later fixes.
            await host.Close();
            shown = map.TourUpdates.Count;
            await host.Gps(52.2, 5.2);
            Assert.Equal(shown, map.TourUpdates.Count);
        }

        [Fact]
        public async Task AQueuedDepartureLeavesItsQueueOnlyWhenTheServerAnswersTrue()
        {
            await using var host = await AppSession.SignedInAsync();
            var activities = Mvx.IoCProvider.Resolve<IActivityRestService>();
            // The queue is read from file storage under the request type's name, the same key the
            // stale entry is stored under.
            List<DepartureActivityRequest> Queue() => Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<List<DepartureActivityRequest>>(nameof(DepartureActivityRequest));
            var unknownStop = Guid.NewGuid();
            var amersfoort = Guid.Parse("66666666-0000-0000-0000-000000001033");
            // A departure left queued since the day before yesterday is dropped unsent.
            Mvx.IoCProvider.Resolve<IFileStorageService>().StoreObject(new List<DepartureActivityRequest> { new DepartureActivityRequest { Id = amersfoort, Message = "stale", TimeStamp = DateTime.Now.AddDays(-2) } }, nameof(DepartureActivityRequest));

            // An unknown stop still confirms true, but its request stays queued.
            Assert.True(await activities.ConfirmDeparture(unknownStop, null, null, null, null, null, null, null, null, null));
            Assert.Equal(new[] { unknownStop }, Queue().Select(r => r.Id));
            // Sending Amersfoort's departure also clears the two-day-old entry for the same id
            // without sending it.
            Assert.True(await activities.ConfirmDeparture(amersfoort, "left", null, null, null, null, null, null, null, null));
            Assert.Equal(new[] { unknownStop }, Queue().Select(r => r.Id));
            // Exactly one departure reaches the server, carrying "left" and not the stale message.
            var departure = Assert.Single((JArray)JObject.Parse(await host.ServerState())["departures"]!);
            Assert.Equal((amersfoort, "left"), ((Guid)departure["id"]!, (string)departure["message"]));

            // A departure whose tour is not among the driver's tours fails, and says so.
            Assert.False(await Mvx.IoCProvider.Resolve<IUpdateService>().ConfirmDeparture(new Models.Activity { Id = unknownStop }, Guid.NewGuid(), null, null, null, null, null, null, null, null));
        }

        [Fact]
        public async Task TwoQueuedPostsThatOverlapSendEachItemOnce()
        {
            await using var host = await AppSession.SignedInAsync();
            using var server = new HeldServer();
            // The REST services are pointed at the held server, so every post waits until the test
            // answers it.
            Mvx.IoCProvider.Resolve<IRestConfig>().Environment = server.Url + "/test";
            var activities = Mvx.IoCProvider.Resolve<IActivityRestService>();
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            // Reads the departure id from the Data object of a posted JSON body.
            static Guid Id(string body) => (Guid)JObject.Parse(body)["Data"]!["Id"]!;

            // The second departure is made while the first one waits for the server.
            var confirmations = new List<Task<bool>> { activities.ConfirmDeparture(first, null, null, null, null, null, null, null, null, null) };
            // The first post is held here, so the second ConfirmDeparture starts while the first
            // is still unanswered.
            var (held, body) = await server.Next("/activity/departure");
            confirmations.Add(activities.ConfirmDeparture(second, null, null, null, null, null, null, null, null, null));
            var sent = new List<Guid>();
            // Next returns a null request once no further post arrives, which ends the loop.
            while (held != null)
            {
                sent.Add(Id(body));
                // Only a true value lets the answered item leave the queue.
                HeldServer.Answer(held, "{\"value\": true}");
                (held, body) = await server.Next("/activity/departure", 2);
            }

            Assert.Equal(new[] { true, true }, await Task.WhenAll(confirmations));
            // Each id is sent exactly once and in confirmation order, with no resend of the first.
            Assert.Equal(new[] { first, second }, sent);
            Assert.Empty(Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<List<DepartureActivityRequest>>(nameof(DepartureActivityRequest)));
        }

        [Fact]
        public async Task TappingTheTrackingNotificationClosesOverTheAppOrOpensTheMainScreen()
        {
            await using var host = await AppSession.SignedInAsync();
            var main = host.ViewModel;
            // With Main already on top, the tap keeps the same view model and a one-view stack.
            await host.Tap(2);
            Assert.Same(main, host.ViewModel);
            Assert.IsType<MainView>(Assert.Single(host.Presenter.ViewStack));

            // With the app's screens gone while the tour is tracked, the tap opens Main on a cleared stack.
            await host.Close();
            await host.Tap(2);
            var reopened = await host.Shown<MainViewModel>();
            await host.SettleAsync();
            // The tap builds a fresh MainViewModel, and only one MainView is left on the stack.
            Assert.NotSame(main, reopened);
            Assert.IsType<MainView>(Assert.Single(host.Presenter.ViewStack));
            // The new Main loads the driver's own tours again, as after sign-in.
            Assert.Equal(new[] { "T-1003" }, Tours(reopened));
        }
    }
}
