/*
 * Shows one tour with its activities and lets the user accept, finish or undo it, open a map, or
 * read high-priority messages. The tour arrives as the navigation parameter or from the saved
 * bundle. It is copied into the static TourUniqueId and shown at once. Refresh then reloads it
 * from the REST service, rebuilds the activity view models, and points the user message pull
 * service at this tour. Accept, finish and undo delegate to the base class and then either refresh
 * or go back to the main screen, which is also where back navigation always leads.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
    /// <summary>
    /// The parameter is the tour to show. The bool result is false when the screen closes because
    /// no tour was given.
    /// </summary>
    public class TourDetailsViewModel : ViewModelSocketBase<Tour, bool>
    {
        #region Statics
        /// <summary>
        /// Static, so it is shared by every instance and stays set after this screen closes.
        /// Refresh loads by this id, not by the Tour property.
        /// </summary>
        public static Guid TourUniqueId { get; set; }
        #endregion

        #region Fields
        private Tour _initialParameter;
        /// <summary>
        /// Time of day in milliseconds of the last refresh, which Refresh uses to skip repeated
        /// command refreshes.
        /// </summary>
        private double _lastRefresh;
        private Tour _tour;
        private ObservableCollection<ActivityViewModel> _activities;
        private readonly IUserMessagePullService _userMessagePullService;
        private readonly ILogRestService _logRestService;
        #endregion

        #region Constructor
        public TourDetailsViewModel(IUserMessagePullService userMessagePullService, ILogRestService logRestService)
        {
            _userMessagePullService = userMessagePullService;
            _logRestService = logRestService;

            RefreshCommand = new MvxCommand(() => { Refresh(true); });
            MapCommand = new MvxAsyncCommand(ShowMap);
            this.AcceptCommand = new MvxAsyncCommand(this.AcceptTour);
            this.UndoCommand = new MvxAsyncCommand(this.UndoTour);
            this.FinishCommand = new MvxAsyncCommand(this.FinishTour);
            this.BackCommand = new MvxAsyncCommand(() => this.NavigationService.NavigateClearStack<MainViewModel>());
            this.ActionCommand = new MvxCommand(Action);
            this.ShowUserMessageHighPriorityCommand = new MvxAsyncCommand(ShowHighPriorityUserMessage);
        }
        #endregion

        #region Properties
        public Tour Tour
        {
            get { return _tour; }
            set
            {
                // All the status and display properties below derive from Tour, so each one is
                // raised after the tour changes.
                SetProperty(ref _tour, value);

                RaisePropertyChanged(() => this.TourStatus);
                RaisePropertyChanged(() => this.IsCancelled);
                RaisePropertyChanged(() => this.TourId);
                RaisePropertyChanged(() => this.TourDate);
                RaisePropertyChanged(() => this.Accepted);
                RaisePropertyChanged(() => this.Open);
                RaisePropertyChanged(() => this.Finished);
            }
        }
        public ObservableCollection<ActivityViewModel> Activities
        {
            get { return _activities; }
            set { SetProperty(ref _activities, value); }
        }
        public bool Accepted { get { return Tour?.Status == Status.Accepted; } }
        public bool Open { get { return Tour?.Status == Status.Open && !IsCancelled; } }
        public bool Finished { get { return Tour?.Status == Status.Finished; } }
        public bool IsCancelled { get { return Tour?.IsCancelled ?? false; } }
        public string TourId { get { return Tour?.TourId ?? "-"; } }
        public string TourDate { get { return Tour?.Date == null ? "" : Tour.Date.Value.ToString("dd-MM-yyyy HH:mm"); } }
        public string TourStatus
        {
            get
            {
                // Cancellation is checked before status, so a cancelled tour reads Cancelled
                // whatever its Status. Unlike the other derived properties, this one needs a
                // non-null Tour.
                if (Tour.IsCancelled)
                {
                    return "Cancelled".Translate();
                }

                var status = Tour.Status;
                switch (status)
                {
                    case Status.Accepted:
                        return "Accepted".Translate();
                    case Status.AcceptedByOtherUser:
                        return "AcceptedByOtherUser".Translate();
                    case Status.Finished:
                        return "Finished".Translate();
                    // Open and any status not listed above both read Open.
                    default:
                        return "Open".Translate();
                }
            }
        }
        public IMvxCommand AcceptCommand { get; set; }
        public IMvxCommand FinishCommand { get; set; }
        public IMvxCommand UndoCommand { get; set; }
        public IMvxCommand MapCommand { get; private set; }
        public IMvxCommand ActionCommand { get; set; }
        public IMvxCommand ShowUserMessageHighPriorityCommand { get; set; }
        #endregion

        #region Methods

        #region Base methods
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // Saving the initial tour lets Initialize find it again when the view model is
            // restored from the bundle.
            bundle.SaveState<TourDetailsViewModel>(_initialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            _initialParameter = state.ReloadState<TourDetailsViewModel, Tour>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Covers a restored bundle that held no tour; Prepare alone does not run in that case.
            if (_initialParameter == null)
            {
                await NavigationService.Close(this, false);
                return;
            }

            // The static id is set before Refresh, which fetches by it.
            TourUniqueId = _initialParameter.Id;
            Tour = _initialParameter;

            SetActivities();
            CheckAndToggleUserMessageSections();

            // The passed tour is shown first, and fresh data replaces it when the call returns.
            await Refresh();
        }
        public override void Prepare(Tour parameter)
        {
            if (parameter == null)
            {
                // Prepare is synchronous, so the close is started without awaiting, and Initialize
                // checks for null again.
                NavigationService.Close(this, false);
                return;
            }

            _initialParameter = parameter;
        }

        /// <summary>
        /// Picks one command from the status. An open tour that is not cancelled is accepted, an
        /// accepted tour is finished, and a finished tour is undone. Any other state, such as
        /// AcceptedByOtherUser or a cancelled open tour, does nothing.
        /// </summary>
        private void Action()
        {
            if (Open)
            {
                AcceptCommand.Execute();
            }
            else
            {
                if (Accepted)
                {
                    FinishCommand.Execute();
                }
                else
                {
                    if (Finished)
                    {
                        UndoCommand.Execute();
                    }
                }
            }
        }
        #endregion
        private async Task AcceptTour()
        {
            if (await CheckTourAcceptConditions(Tour))
            {
                // The callback toggles the message sections again and starts Refresh without
                // awaiting it.
                await base.AcceptTour(Tour, null, () =>
                {
                    CheckAndToggleUserMessageSections();
                    Refresh();
                });
            }
        }
        private async Task UndoTour()
        {
            await base.UndoTour(Tour, () =>
            {
                CheckAndToggleUserMessageSections();
                // Here the refresh task is handed back to the base method instead of being
                // dropped.
                return Refresh();
            });
        }
        private async Task FinishTour()
        {
            var result = await base.FinishTour(Tour);
            // A result that is still Accepted keeps the user on this screen. Any other result
            // clears the stack and goes to the main screen.
            if (result != Status.Accepted)
            {
                CheckAndToggleUserMessageSections();
                await this.NavigationService.NavigateClearStack<MainViewModel>();
            }
        }
        private async Task ShowMap()
        {
            // The map target is the first accepted activity, or else the first unaccepted one.
            var activity = this.Tour?.Activities?.FirstOrDefault(e => e.Status == ActivityStatus.Accepted);
            if (activity == null)
            {
                activity = this.Tour?.Activities?.FirstOrDefault(e => e.Status == ActivityStatus.Unaccepted);
            }

            if (activity != null)
            {
                // The remaining accepted or unaccepted activities with an address and non-zero
                // coordinates are cached as future locations for the map screen. The target is
                // left out by reference.
                var futureLocations = this.Tour.Activities.Where(e => e != activity && 
                    (e.Status == ActivityStatus.Accepted || e.Status == ActivityStatus.Unaccepted) && e.Address != null && e.Address.Latitude != 0 && e.Address.Longitude != 0).ToList();

                this.TemporaryCacheService.StoreTemporaryObject(CacheKeys.FutureLocations, futureLocations.Select(e => new Location(e.Address.Latitude, e.Address.Longitude)).ToList());

                // The target's own location is cached only when it has an address, and its
                // coordinates are not checked for zero.
                if (activity.Address != null)
                {
                    this.TemporaryCacheService.StoreTemporaryObject(CacheKeys.NextActivityLocation, new Location(activity.Address.Latitude, activity.Address.Longitude));
                }
            }

            // The map opens even when no target was found, and then neither cache entry is
            // written.
            await NavigationService.Navigate<MapViewModel>();
        }
        public override void OnResume()
        {
            // Not awaited, so resuming goes on while the tour reloads.
            Refresh();
            base.OnResume();

            if (Tour != null)
            {
                _userMessagePullService.SetFocus(Tour.Id);
            }
        }
        public override async Task Refresh(bool preventMultiRefresh = false)
        {
            try
            {
                if (TourUniqueId == Guid.Empty)
                {
                    return;
                }

                // Time of day restarts at midnight. The check _lastRefresh <= now stops a value
                // from before midnight, which is larger than now, from blocking. For example, with
                // a last refresh at 10000 and now at 13000, 10000 > 8000, so the refresh is
                // skipped. At 16000, 10000 > 11000 is false, so it runs.
                var now = DateTime.Now.TimeOfDay.TotalMilliseconds;
                // Only RefreshCommand passes true, so every other caller always refreshes.
                if (preventMultiRefresh && _lastRefresh > now - 5000 && _lastRefresh <= now)
                {
                    return;
                }

                _lastRefresh = now;

                var tour = await TourRestService.GetTourAsync(TourUniqueId);
                // A null result keeps the current tour and activities as they are.
                if (tour != null)
                {
                    Tour = tour;
                    SetActivities();
                    _userMessagePullService.SetFocus(Tour.Id);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and shown as a translated error instead of being thrown, so
                // callers that do not await never see them.
                _logRestService.LogError("Could not refresh the tour activities: " + ex.Message);

                ShowError("ErrorRefreshTourDetails");
            }
        }

        public override async Task<bool> OnBackPressed()
        {
            // Always returns to the main screen with a cleared stack and reports the back press as
            // handled.
            await this.NavigationService.NavigateClearStack<MainViewModel>();
            return true;
        }
        private void SetActivities()
        {
            if (Tour?.Activities == null)
            {
                return;
            }

            Activity previous = null;
            var activities = new List<ActivityViewModel>();

            foreach (var activity in Tour.Activities)
            {
                // Each activity view model gets the activity before it in tour order, and the
                // first one gets null.
                var activityViewModel = new ActivityViewModel(activity, Tour, previous, this);
                activities.Add(activityViewModel);

                previous = activity;
            }

            // A new collection replaces the old one, so the view rebinds once rather than once per
            // added item.
            Activities = new ObservableCollection<ActivityViewModel>(activities);
        }
        private async Task ShowHighPriorityUserMessage()
        {
            // Opens this tour's messages with ImportantMessage set.
            var parameter = new UserMessageParameter() { TourId = Tour.Id, ImportantMessage = true };
            await NavigationService.Navigate<UserMessageViewModel, UserMessageParameter, object>(parameter);
        }
        #endregion
    }
}
