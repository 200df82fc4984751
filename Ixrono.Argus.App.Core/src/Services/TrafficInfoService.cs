/*
 * Polls for traffic information about the driver's accepted tours and shows each new message as a
 * notification. Start launches a background loop that, once per configured interval, builds a
 * request from the accepted tours, the last known location, the user and the vehicle, sends it,
 * and hands messages not yet in the cache to the notification plugin. Stop clears the running flag
 * and removes traffic notifications, and each loop keeps the loop number it was started with.
 */
using System.Linq;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using MvvmCross;

namespace Ixrono.Argus.App.Core.Services
{
    public class TrafficInfoService : ITrafficInfoService
    {
        /// <summary>
        /// Fallback poll interval, used when TrafficInfoIntervalInSecs is 0.
        /// </summary>
        private const int _defaultSeconds = 5;
        private const int _defaultSecondsToRemoveNotifications = 60;
        private readonly INotificationPlugin _notificationPlugin;
        private bool _running;
        // The number of the last loop started; an older loop ends at its next check.
        private int _loop;
        /// <summary>
        /// Holds the unique keys of messages already handed to the notification plugin; a message
        /// whose key is still in here is not shown again.
        /// </summary>
        private readonly Cache<string, TrafficInformation> _alreadySendTrafficInfo = Cache<string, TrafficInformation>.FastNoLock(60);

        public TrafficInfoService(INotificationPlugin notificationPlugin)
        {
            _notificationPlugin = notificationPlugin;
        }

        private async Task GetInfo(int loop)
        {
            // The interval is read once when a loop starts, so a changed setting takes effect only
            // after the next Start. Example: a configured 10 gives 10000 ms, and 0 gives 5 * 1000
            // = 5000 ms.
            var milliseconds = Mvx.IoCProvider.Resolve<IApplicationSettings>().Configuration.TrafficInfoIntervalInSecs * 1000;
            var updateService = Mvx.IoCProvider.Resolve<IUpdateService>();

            if (milliseconds == 0)
                milliseconds = _defaultSeconds * 1000;

            // Stop clearing _running or a later Start raising _loop is only seen after the current
            // request or delay finishes.
            while (_running && loop == _loop)
            {
                var tours = (await updateService.GetToursAsync(false))?.Where(x => x.Status == Ixrono.Argus.Models.Enums.Status.ACCEPTED)?.ToList() ??
                            new System.Collections.Generic.List<Tour>();
                var location = Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().GetLastKnownLocation();
                var authenticatedService = Mvx.IoCProvider.Resolve<IAuthenticationService>();
                System.Collections.Generic.List<TrafficInformation> trafficInfoResult;
                try
                {
                    var trafficRequest = tours.ConvertToRequest(location, authenticatedService.User.Id, authenticatedService.Vehicle.Id);
                    var trafficInfoService = Mvx.IoCProvider.Resolve<ITrafficInfoRestService>();
                    trafficInfoResult = await trafficInfoService.GetTrafficInfo(trafficRequest);

                    // No messages: wait one interval and poll again, leaving the notifications as
                    // they are.
                    if (trafficInfoResult == null || !trafficInfoResult.Any())
                    {
                        await Task.Delay(milliseconds);
                        continue;
                    }
                } catch (System.Exception)
                {
                    // A failure while building or sending the request skips this pass; polling
                    // goes on after the usual wait.
                    await Task.Delay(milliseconds);
                    continue;
                }

                var receivedTrafficInfoMessages = new System.Collections.Generic.List<TrafficInformation>();
                // Each message is recorded under its key before it is shown, so when a later poll
                // returns the same message it is skipped.
                foreach (var trafficInfoMessage in trafficInfoResult)
                    if (!_alreadySendTrafficInfo.ContainsKey(trafficInfoMessage.GetUniqueMessageKey()))
                    {
                        _alreadySendTrafficInfo.AddOrUpdate(trafficInfoMessage.GetUniqueMessageKey(), trafficInfoMessage);
                        receivedTrafficInfoMessages.Add(trafficInfoMessage);
                    }

                // Called even when no message is new, with an empty list.
                _notificationPlugin.ShowTrafficInformation(receivedTrafficInfoMessages);
                await _notificationPlugin.RemoveNotifications(_defaultSecondsToRemoveNotifications);

                await Task.Delay(milliseconds);
            }
        }

        public void Start()
        {

            if (Mvx.IoCProvider.Resolve<IApplicationSettings>().Configuration.TrafficInfoEnabled == false)
            {
                return;
            }

            _running = true;
            // Each Start takes a fresh loop number, so calling Start twice leaves only the newest
            // loop polling.
            var loop = ++_loop;
            Task.Run(async () =>
            {
                await GetInfo(loop);
            });
        }

        public void Stop()
        {
            // The loop exits at its next check; traffic notifications that are already shown are
            // removed right away.
            _running = false;

            _notificationPlugin.RemoveAllTrafficNotifications();
        }
    }
}
