/*
 * Turns message models into row view models for message lists: single messages, standard messages
 * with their sub-options, and per-tour overview entries. ConvertToUserMessageRowModel picks the
 * text and the user name through fallback chains. ConvertToUserStandardMessageRowModel builds its
 * option list through ConvertSubOptionsToViewModel, which applies ConvertSubOptionToViewModel to
 * each entry. No state is kept, and each call builds new objects.
 */
using Ixrono.Argus.App.Core.ViewModels.Rows;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class UserMessageExtensions
    {
        /// <summary>
        /// userMessage must not be null. A missing Tour or Activity only leaves TourId or
        /// ActivityId null.
        /// </summary>
        public static UserMessageRowViewModel ConvertToUserMessageRowModel(this UserMessage userMessage, ReadOnlyUser user, string inputText)
        {
            // An external username takes precedence over the sender's name.
            var username = GetUserName(userMessage.Sender, user, userMessage.ExternalUsername);
            // The text is the standard message's GetMessage result, then CustomMessage, then
            // inputText. For example, with no standard message and a null CustomMessage, the row
            // shows inputText. An unsent message gets the local time of this conversion as its
            // date.
            return new UserMessageRowViewModel
            {
                Message = userMessage.StandardMessage?.GetMessage() ?? userMessage.CustomMessage ?? inputText,
                SendDate = userMessage.Sent ?? System.DateTime.Now,
                UserName = username,
                ThreadId = userMessage.ThreadId,
                TourId = userMessage.Tour?.Id,
                ActivityId = userMessage.Activity?.Id,
                Source = userMessage.Source
            };
        }

        /// <summary>
        /// Options is never null, because the helper returns an empty list for null or empty
        /// sub-options.
        /// </summary>
        public static UserStandardMessageRowViewModel ConvertToUserStandardMessageRowModel(this UserMessageStandard userMessageStandard)
        {
            return new UserStandardMessageRowViewModel
            {
                Id = userMessageStandard.Id,
                Message = userMessageStandard.Message,
                Priority = userMessageStandard.Priority,
                Options = ConvertSubOptionsToViewModel(userMessageStandard.SubOptions)
            };
        }

        /// <summary>
        /// Entries without a tour Id or tour number are dropped. The rest are sorted newest first.
        /// </summary>
        public static List<AllUserMessageRowViewModel> ConvertToAllUserMessageRowViewModel(this List<UserMessageOverview> userMessagesOverview)
        {
            var model = new List<AllUserMessageRowViewModel>();

            foreach (var message in userMessagesOverview)
            {
                if (message.TourId.HasValue && message != null && !string.IsNullOrEmpty(message.TourNumber))
                {
                    // A missing ControlTowerId becomes its type's default. Only High priority
                    // marks the row important, and only the Route type marks it as a route
                    // message.
                    model.Add(new AllUserMessageRowViewModel
                    {
                        TourUID = message.TourId.Value,
                        LastMessageReceived = message.LastMessageReceived,
                        TourId = message.TourNumber,
                        UnreadMessages = message.UnreadMessagesInThread,
                        ActivityId = message.ActivityId,
                        ControlTowerId = message.ControlTowerId.GetValueOrDefault(),
                        ActivityCode = message.ActivityCode,
                        ImportantMessage = (message.Priority == UserMessagePriority.High),
                        IsRouteMessage = message.MessageType == UserMessageType.Route
                    });
                }
            }

            // The sort is stable, so entries with equal LastMessageReceived keep their input
            // order. A new list is returned and the input list is left as it was.
            return model.OrderByDescending(x => x.LastMessageReceived).ToList();
        }

        /// <summary>
        /// The sub-option's Description becomes the row's Message.
        /// </summary>
        public static UserMessageOptionViewModel ConvertSubOptionToViewModel(this UserMessageStandardSubOption standardOption)
        {
            var optionModel = new UserMessageOptionViewModel
            {
                Id = standardOption.Id,
                Message = standardOption.Description,
                Priority = standardOption.Priority
            };

            return optionModel;
        }

        private static string GetUserName(ReadOnlyUser sender, ReadOnlyUser user, string externalUserName)
        {
            if (externalUserName.IsNotEmpty())
            {
                return externalUserName;
            }
            else
            {
                // A null sender or an empty or whitespace sender name falls back to the current
                // user's full name, which must exist.
                return sender?.FullName.EmptyAsNull() ?? user.FullName;
            }
        }

        /// <summary>
        /// Called from ConvertToUserStandardMessageRowModel.
        /// </summary>
        private static List<UserMessageOptionViewModel> ConvertSubOptionsToViewModel(this List<UserMessageStandardSubOption> standardSubOptions)
        {
            var model = new List<UserMessageOptionViewModel>();
            // Null or empty input yields an empty list, never null.
            if (standardSubOptions == null || standardSubOptions.Count == 0)
                return model;

            // Options keep their input order.
            foreach (var option in standardSubOptions)
            {
                model.Add(option.ConvertSubOptionToViewModel());
            }

            return model;
        }
    }
}
