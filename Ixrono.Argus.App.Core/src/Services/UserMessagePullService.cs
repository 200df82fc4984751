/*
 * Polls the server for unread user messages about the tours and activities in focus, and opens the
 * message screen when a high-priority message arrives. SetFocus replaces the list of tour and
 * activity ids that the loop reads on each pass, and Start runs the loop until Stop clears Running
 * or a newer loop starts. Each pass does nothing while the message screen is shown. Otherwise it
 * checks the focused tours against accepted tours and their control tower settings, stores the
 * unread messages and raises UpdateUnReadUserMessages. Every pass then waits the configured delay.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.Services
{
    public class UserMessagePullService : IUserMessagePullService
    {
        /// <summary>
        /// Resolved on first use rather than injected; static, so all instances share the one
        /// resolved service.
        /// </summary>
        private static readonly Lazy<IUpdateService> LazyUpdateService = new Lazy<IUpdateService>(() => Mvx.IoCProvider.Resolve<IUpdateService>());
        private IUpdateService UpdateService => LazyUpdateService.Value;

        private readonly ILogRestService _logRestService;
        private readonly IApplicationSettings _applicationSettings;
        private readonly IUserMessageRestService _userMessageRestService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ICurrentViewModel _currentViewModel;
        private readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// SetFocus replaces this list rather than copying it, and the loop reads whichever list is
        /// current on its next pass.
        /// </summary>
        private List<UserMessageShortInfo> _userMessageShortInfos = new List<UserMessageShortInfo>();
        /// <summary>
        /// Counts the loops started; a loop whose number is no longer the last one ends, so a Stop
        /// and Start during its wait leave one loop.
        /// </summary>
        private int _loop;

        public UserMessagePullService(ILogRestService logRestService, IApplicationSettings applicationSettings, IUserMessageRestService userMessageRestService, IAuthenticationService authenticationService, ICurrentViewModel currentViewModel, IMvxNavigationService navigationService)
        {
            _logRestService = logRestService;
            _applicationSettings = applicationSettings;
            _userMessageRestService = userMessageRestService;
            _authenticationService = authenticationService;
            _currentViewModel = currentViewModel;
            _navigationService = navigationService;
        }

        public bool Running { get; private set; }
        public List<UserMessage> UnReadUserMessages { get; private set; }

        public event CountMessages UpdateUnReadUserMessages;

        public void SetFocus(Guid? tourId, Guid? activityId)
        {
            SetFocus(new List<UserMessageShortInfo>() { new UserMessageShortInfo() { ActivityId = activityId, TourId = tourId } });
        }

        public void SetFocus(List<UserMessageShortInfo> userMessageShortInfos)
        {
            _userMessageShortInfos = userMessageShortInfos;
        }

        public void Stop()
        {
            Running = false;
        }

        /// <summary>
        /// async void, so callers cannot await the loop, and exceptions are handled inside by
        /// logging them. A call while Running is true returns at once, so only one loop starts
        /// until Stop or an error clears Running.
        /// </summary>
        public async void Start()
        {
            if (Running)
                return;

            var loop = ++_loop;
            try
            {
                Running = true;

                while (Running && loop == _loop)
                {
                    if (!(_currentViewModel.CurrentViewModel is UserMessageViewModel))
                    {
                        if (_userMessageShortInfos.Any(x => x.TourId.HasValue))
                        {
                            // If no cached tours are accepted, asks again with true. That result
                            // may be null, which the ?. on acceptedTours below handles.
                            var acceptedTours = (await UpdateService.GetToursAsync())?.Where(x => x.Status == Status.Accepted).ToList() ?? new List<Tour>();
                            if (!acceptedTours.Any())
                            {
                                acceptedTours = (await UpdateService.GetToursAsync(true))?.Where(x => x.Status == Status.Accepted).ToList();
                            }

                            foreach (var usermessageShortInfo in _userMessageShortInfos.Where(x => x.TourId.HasValue))
                            {
                                var tour = acceptedTours?.FirstOrDefault(e => e.Id == usermessageShortInfo.TourId);
                                if (tour is object)
                                {
                                    var controlTower = _authenticationService.ControlTowers.FirstOrDefault(e => e.Id == tour.ControlTowerId);
                                    // Messages are fetched only when the tour's control tower has
                                    // both DisableUserMessageNotifications and EnableUserMessages
                                    // set.
                                    if (controlTower is {} && controlTower.Settings.DisableUserMessageNotifications && controlTower.Settings.EnableUserMessages)
                                    {
                                        // Overwritten for each matching tour, so after the pass it
                                        // holds the last matching tour's messages. The event fires
                                        // after the assignment, so handlers read the new list.
                                        UnReadUserMessages = await _userMessageRestService.GetUnreadUserMessages(usermessageShortInfo.TourId.Value, usermessageShortInfo.ActivityId);

                                        UpdateUnReadUserMessages?.Invoke(usermessageShortInfo.TourId.Value, usermessageShortInfo.ActivityId);

                                        // Only the first high-priority message triggers
                                        // navigation.
                                        var highPrioMessage = UnReadUserMessages.FirstOrDefault(e => e.Priority == UserMessagePriority.High);
                                        if (highPrioMessage is object)
                                        {
                                            try
                                            {
                                                var navigationParameter = new UserMessageParameter()
                                                {
                                                    TourId = highPrioMessage.Tour.Id,
                                                    ControlTowerId = controlTower.Id,
                                                    ActivityId = highPrioMessage.Activity?.Id,
                                                    ImportantMessage = true
                                                };

                                                // Navigation failures are swallowed, so polling
                                                // continues.
                                                await _navigationService.Navigate<UserMessageViewModel, UserMessageParameter, object>(navigationParameter);
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The configured delay is in seconds: for example, 30 gives a 30000 ms wait.
                    // The wait also runs on passes that do no work.
                    await Task.Delay(_applicationSettings.Configuration.UserMessagePullDelayInSeconds * 1000);
                }
            }
            catch (Exception e)
            {
                // Running is cleared, so a later Start call polls again.
                if (loop == _loop)
                    Running = false;
                // Any exception ends this loop after it is logged, and only the exception's
                // message text is sent.
                await _logRestService.LogError("Error with the user message pullservice " + e.Message);
            }
        }
    }
}
