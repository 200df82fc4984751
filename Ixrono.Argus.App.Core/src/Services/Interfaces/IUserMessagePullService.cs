/*
 * Message polling contract with Start, Stop, a Running flag, the unread messages and a
 * CountMessages event. SetFocus takes ids, both null by default, or a list of short infos.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IUserMessagePullService
    {
        bool Running { get; }
        List<UserMessage> UnReadUserMessages { get; }

        event CountMessages UpdateUnReadUserMessages;
        void SetFocus(Guid? tourId = null, Guid? activityId = null);
        void SetFocus(List<UserMessageShortInfo> userMessageShortInfos);
        void Stop();

        void Start();
    }
}
