/*
 * Drives a signed-in session through three flows: scanning orders into a new tour, reading and
 * answering a control-tower thread, and changing settings and follow-me. Each test then checks
 * both the view models and the JSON the test server reports through ServerState. Every test opens
 * its own session with AppSession.SignedInAsync and releases it through await using. Commands and
 * properties are reached by path strings such as Source[1].DeleteCommand on the current view
 * model. The shared Mvx collection keeps these tests from running at the same time as others in
 * that collection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>Jobs 15–17: a tour from scanned orders, messages with the control tower, settings and follow-me.</summary>
    [Collection("Mvx")]
    public class JobMessageTests
    {
        /// <summary>
        /// Expression-bodied, so the container is asked on every read and each test gets whichever
        /// IFileStorageService is registered at that moment.
        /// </summary>
        private static IFileStorageService Storage => Mvx.IoCProvider.Resolve<IFileStorageService>();

        [Fact]
        public async Task ScannedOrdersLeftInTheListBecomeANewTour()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Run("CreateTourCommand");
            await host.Run("CodeScannedCommand", "ORD-9001");
            await host.Run("CodeScannedCommand", "ORD-9002");
            // A lower-case repeat of ORD-9001 and an unknown code follow. The count of 2 below
            // shows neither adds a line, and at least one of them leaves an ErrorMessage.
            await host.Run("CodeScannedCommand", "ord-9001");
            await host.Run("CodeScannedCommand", "NO-SUCH-ORDER");
            var scan = Assert.IsType<TourScanViewModel>(host.ViewModel);
            Assert.Equal(2, scan.Lines);
            Assert.NotNull(scan.ErrorMessage);

            // From the list, the second line is deleted and the tour completed and confirmed, so
            // one order is left to become the tour.
            await host.Run("ListCommand");
            await host.Run("Source[1].DeleteCommand");
            await host.Run("CompleteCommand");
            await host.Run("YesCommand");

            await host.Shown<MainViewModel>();
            // A single view on the stack shows the main screen replaced the scan screens rather
            // than being pushed over them.
            Assert.Single(host.Presenter.ViewStack);
            // The new tour is recognised by its SCAN- prefix; Single fails if the scan created
            // none or more than one.
            var tour = JObject.Parse(await host.ServerState())["tours"]!.Single(t => ((string)t["tourId"])!.StartsWith("SCAN-"));
            Assert.Equal(new[] { "IMP-1" }, tour["activities"]!.Select(a => (string)a["activityId"]));
            Assert.Equal(0, (int)tour["status"]!);
        }

        [Fact]
        public async Task ReadingATourThreadMarksItReadAndAStandardMessageWithASubOptionIsSent()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.Run("AllUserMessageCommand");
            var inbox = Assert.IsType<AllUserMessagesViewModel>(host.ViewModel);
            // Before the thread is opened, the first thread belongs to T-1003 and has 2 unread
            // messages.
            Assert.Equal(("T-1003", 2), (inbox.AllMessages[0].TourId, inbox.AllMessages[0].UnreadMessages));

            await host.Run("SelectUserMessageThreadCommand", "AllMessages[0]");
            var chat = Assert.IsType<UserMessageViewModel>(host.ViewModel);
            Assert.Equal(3, chat.Messages.Count);
            // Opening the thread is enough for every user message on the server to carry status 3.
            Assert.All(JObject.Parse(await host.ServerState())["userMessages"]!, m => Assert.Equal(3, (int)m["status"]!));

            // The office wrote last, so the tour's reply set is offered; DELAY asks for a sub-option.
            Assert.Equal(new[] { "I am delayed" }, chat.StandardMessages.Select(s => s.Message));
            await host.Run("SelectStandardMessageCommand", "StandardMessages[0]");
            // The sub-option keeps the same chat view model and appends its text to the standard
            // message in InputMessage.
            await host.Run("SelectSubOptionCommand", "SubOptions[1]");
            Assert.Same(chat, host.ViewModel);
            Assert.Equal("I am delayed 30 min", chat.InputMessage);
            await host.Run("SendMessageCommand");

            Assert.Equal(4, chat.Messages.Count);
            // Once the driver's message is sent, the offered reply set changes.
            Assert.Equal(new[] { "Understood" }, chat.StandardMessages.Select(s => s.Message));
            var sent = JObject.Parse(await host.ServerState())["userMessages"]!.Last!;
            // The last stored message carries the thread's id and the id of the chosen sub-option.
            Assert.Equal(("88888888-0000-0000-0000-000000000001", "dddddddd-0000-0000-0000-000000000014"),
                ((string)sent["threadId"], (string)sent["standardMessage"]!["selectedSubOption"]!["id"]));

            await host.Run("CallControlTowerCommand");
            Assert.Contains(AndroidHost.StartedActivities, i => i.Data?.ToString() == "tel:+31101234567");

            await host.Run("CloseCommand");
            Assert.Same(inbox, host.ViewModel);
            // Closing returns to the same inbox instance, whose unread count for the thread is now
            // 0.
            Assert.Equal(0, inbox.AllMessages[0].UnreadMessages);
        }

        [Fact]
        public async Task AMessageThatNeedsAReplyClosesOnceTheReplyIsSentAndAChatOnAnUnknownTourOpens()
        {
            await using var host = await AppSession.SignedInAsync();
            var navigation = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            // Opened as a notification's Show action opens it.
            var message = new UserMessage { ThreadId = Guid.Parse("88888888-0000-0000-0000-000000000001"), Source = UserMessageSource.CMS, ReplyMandatory = true };
            // ReplyMandatory is set, so the chat must not close until a reply has been sent.
            await navigation.Navigate<UserMessageViewModel, UserMessageParameter>(new UserMessageParameter { Message = message });
            var chat = await host.Shown<UserMessageViewModel>();
            await host.Run("CloseCommand");
            // The first close leaves the chat shown because no reply exists yet; after sending,
            // the same command returns to the main screen.
            Assert.Same(chat, host.ViewModel);
            await host.Set("InputMessage", "Going to gate 5");
            await host.Run("SendMessageCommand");
            await host.Run("CloseCommand");
            Assert.IsType<MainViewModel>(host.ViewModel);

            // A tour the app can't find: its chat opens empty.
            await navigation.Navigate<UserMessageViewModel, UserMessageParameter>(new UserMessageParameter { TourId = Guid.NewGuid() });
            chat = await host.Shown<UserMessageViewModel>();
            // Settling first means the empty check is not passing merely because the chat had not
            // loaded yet.
            await host.SettleAsync();
            Assert.Empty(chat.Messages);
        }

        [Fact]
        public async Task SettingsAreStoredAndFollowMeSendsTheDriversPosition()
        {
            await using var host = await AppSession.SignedInAsync();
            await host.OpenSettingsInDutch();
            await host.Set("AutoAcceptScannedTour", "true");
            await host.Set("UseTextToSpeech", "true");

            // The Dutch choice is both stored and applied to the TextProviderService in use.
            Assert.Equal("nl", Storage.RetrieveObject<Language>().Id);
            Assert.Equal("nl", Mvx.IoCProvider.Resolve<TextProviderService>().CurrentLanguage.Id);
            var stored = Storage.RetrieveObject<App.Core.Models.InternalSettings>();
            Assert.True(stored.AutoAcceptScannedTours && stored.UseTextToSpeech);

            await host.Run("OpenSubSettingsCommand");
            var subSettings = await host.Shown<SubSettingsViewModel>();
            Assert.True(subSettings.IsFollowingVisible);
            await host.Set("IsFollowing", "true");
            // Follow-me is switched on first, so this position is the first one sent.
            await host.Gps(52.09, 5.12);

            var follow = Assert.Single(JObject.Parse(await host.ServerState())["followUpdates"]!);
            // Exactly one update reaches the server, flagged as the first and tagged with the
            // vehicle chosen at sign-in.
            Assert.Equal((52.09, true, "TRUCK1"), ((double)follow["location"]!["latitude"]!, (bool)follow["isFirstUpdate"]!, (string)follow["vehicle"]!["code"]));
            Assert.True(subSettings.IsFollowing);
        }
    }
}
