/*
 * Declares asynchronous user-message calls: updating, sending, fetching by thread or by tour and
 * activity, listing unread ones, marking a batch as read, and listing thread overviews.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest.Interfaces
{
    public interface IUserMessageRestService
    {
        Task<UserMessage> UpdateUserMessage(UserMessage message);

        Task<List<UserMessage>> GetUserMessageBasedOnThreadId(Guid threadId);

        /// <summary>
        /// activityId is nullable, so a lookup can be made by tour id alone.
        /// </summary>
        Task<List<UserMessage>> GetUserMessageBasedOnTourIdAndActivityId(Guid tourId, Guid? activityId);

        Task<ResultContainer<UserMessage>> SendUserMessage(UserMessageBase userMessageRequest);

        Task<List<UserMessage>> GetUnreadUserMessages(Guid tourId, Guid? activityId);

        Task<bool> UpdateUserMessagesStatusToRead(List<Guid> userMessageIds);
        
        Task<List<UserMessageOverview>> GetMessageThreadsForUser();
    }
}
