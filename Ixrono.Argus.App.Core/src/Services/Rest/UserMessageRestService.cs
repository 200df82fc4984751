/*
 * Client for user messages: updating one message's status, reading messages by thread or by tour
 * and activity, sending a message, listing unread messages, marking a batch as read, and listing
 * the user's message threads. Ids and statuses for updates and thread lookups travel as URL path
 * segments. The unread query string is built by hand, and the tour/activity lookup passes a
 * parameters dictionary instead. Every method catches exceptions, logs them and returns null,
 * false or an empty list rather than throwing. Callers cannot tell a failed call from an empty
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RestSharp;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services.Rest
{
    public class UserMessageRestService : BaseRestService, IUserMessageRestService
    {
        private readonly ILogRestService _logRestService;

        public UserMessageRestService(ILogRestService logRestService)
        {
            _logRestService = logRestService;
        }
        public async Task<UserMessage> UpdateUserMessage(UserMessage message)
        {
            try
            {
                // The message id and its status are appended as path segments in their default
                // string forms, and no body is sent.
                var response = await HttpPut<ResultContainer<UserMessage>>(Environment + Routes.UpdateUserMessage + $"/{message.Id}/{message.Status}");

                // Only HTTP success is checked; the container's Ok flag is not consulted.
                return response.IsSuccessful ? response.Data.Result : null;
            }
            catch (Exception ex)
            {
                LogException("Error in update UserMessage", ex, new { message });
                return null;
            }
        }

        public async Task<List<UserMessage>> GetUserMessageBasedOnThreadId(Guid threadId)
        {
            var defaultValue = new List<UserMessage>();

            // An empty thread id returns an empty list without making a request.
            if (threadId == Guid.Empty)
                return defaultValue;

            try
            {
                var response = await HttpGet<ResultContainer<List<UserMessage>>>(Environment + Routes.GetUserMessageByThreadId + $"/{threadId}");

                if (response == null)
                    return defaultValue;

                // A container with Ok false is treated as no messages.
                return response.Ok ? response.Result : defaultValue;
            }
            catch (Exception ex)
            {
                LogException("Error in GetUserMessageBasedOnThreadId", ex, new { threadId });
                return defaultValue;
            }
        }

        public async Task<List<UserMessage>> GetUserMessageBasedOnTourIdAndActivityId(Guid tourId, Guid? activityId)
        {
            var defaultValue = new List<UserMessage>();

            if (Guid.Empty == tourId)
                return defaultValue;

            var parameters = new Dictionary<string, object>
            {
                { "tourId", tourId }
            };

            // activityId is added only when it has a value, so otherwise the server receives
            // tourId alone.
            if (activityId.HasValue)
                parameters.Add("activityId", activityId);


            try
            {
                var response = await HttpGet<ResultContainer<List<UserMessage>>>(Environment + Routes.GetUserMessageBasedOnTourIdAndActivityId, parameters);

                if (response == null)
                    return defaultValue;

                return response.Ok ? response.Result : defaultValue;
            }
            catch (Exception ex)
            {
                LogException("Error in GetUserMessageBasedOnTourIdAndActivityId", ex, new { tourId, activityId });
                return defaultValue;
            }
        }

        public async Task<ResultContainer<UserMessage>> SendUserMessage(UserMessageBase userMessageRequest)
        {
            try
            {
                var response = await HttpPostWithoutBase<UserMessageBase, ResultContainer<UserMessage>>(Environment + Routes.SendUserMessage, userMessageRequest);

                // Returns the whole container, including its error fields, only when a body was
                // parsed and the HTTP call succeeded.
                if(response?.Data == null)
                    return null;

                return response.IsSuccessful ? response.Data : null;
            }
            catch (Exception ex)
            {
                LogException("Error in send UserMessage", ex, new { userMessageRequest });
                return null;
            }
        }

        public async Task<List<UserMessage>> GetUnreadUserMessages(Guid tourId, Guid? activityId)
        {
            var defaultValue = new List<UserMessage>();

            // An empty Guid activity id is normalised to null, so it is left out of the query just
            // like a missing one.
            activityId = activityId == Guid.Empty ? null : activityId;

            if (tourId == Guid.Empty)
                return defaultValue;

            try
            {
                // With both ids this gives "?tourId=T&activityId=A". Guids format as hex digits
                // and hyphens, so the values need no escaping.
                var query = activityId.HasValue ? $"?tourId={tourId}&activityId={activityId}" : $"?tourId={tourId}"; //activityId is optional in the route

                var response = await HttpGet<ResultContainer<List<UserMessage>>>(Environment + Routes.GetUnReadUserMessages + query);

                return response.Ok ? response.Result : defaultValue;
            }
            catch (Exception ex)
            {
                LogException("Can not retrieving unread usermessages", ex);
                return defaultValue;
            }
        }

        public async Task<bool> UpdateUserMessagesStatusToRead(List<Guid> userMessageIds)
        {
            try
            {
                // The ids go in the request body, and the Read status goes in the path.
                var response = await HttpPostWithoutBase<UserMessageRequest, ResultContainer<bool>>(Environment + Routes.UpdateUserMessageStatus + $"/{UserMessageStatus.Read}", new UserMessageRequest { Ids = userMessageIds });

                // Failure is reported only when HTTP failed and the body is either missing or has
                // errors. An HTTP failure with an error-free body falls through to its Result.
                if (!response.IsSuccessful && (response.Data?.HasErrors ?? true))
                {
                    LogException("Update usermessages statusses has errorr", null, new { response.Data });
                    return false;
                }

                return response.Data.Result;
            }
            catch (Exception ex)
            {
                LogException("Error in UpdateUserMessagesStatusToRead", ex, new { ex.InnerException });
                return false;
            }
        }

        public async Task<List<UserMessageOverview>> GetMessageThreadsForUser()
        {
            try
            {
                var route = Environment + Routes.GetMessageThreadsForUser;

                var response = await HttpGet<ResultContainer<List<UserMessageOverview>>>(route);

                // Container errors are joined with "||" and logged at info level through the
                // injected log service. An empty list is returned in that case.
                if (response.HasErrors)
                {
                    _logRestService.LogInfo($"Route /userMessage/threads has errors => {string.Join("||", response.ErrorMessages)}");
                    return new List<UserMessageOverview>();
                }

                return response.Result;
            }
            catch (Exception ex)
            {
                LogException("Error in Get all user messages", ex, new { ex.InnerException });
                return new List<UserMessageOverview>();
            }
        }
    }
}
