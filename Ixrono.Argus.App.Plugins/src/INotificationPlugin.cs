/*
 * Declares showing a user message or a traffic information list, clearing traffic notifications,
 * and asynchronously removing notifications with an optional seconds argument defaulting to zero.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Plugins
{
    public interface INotificationPlugin
    {
        void RemoveAllTrafficNotifications();

        void ShowUserMessage(UserMessage userMessage);
        void ShowTrafficInformation(List<TrafficInformation> trafficInformations);
        Task RemoveNotifications(int activeInSeconds = 0);
    }
}
