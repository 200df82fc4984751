/*
 * Runs the main tours screen, which has two tab lists: "my tours" and open tours. Each list lives
 * in its own ToursViewModel, built on first use. SelectedTabIndex and MainViewSource choose which
 * list's collection Source exposes, and every change to MainViewSource raises Source so the bound
 * list swaps. GetTours reloads both lists through UpdateSourceTours. It then checks accept
 * conditions and starts location tracking when accepted tours exist, and may pick the tab. Prepare
 * must run before the commands or the vehicle filter are used, because it builds the commands and
 * reads the vehicle, user and filter rules from AuthenticationService.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class MainViewModel : ViewModelSocketBase
    {
        private readonly IRestConfig _restConfig;
        private readonly ILogRestService _logRestService;
        private int _selectedTabIndex;
        /// <summary>
        /// Starts as None, so Source is null until a tab is chosen; Refresh uses that null to let
        /// GetTours pick the first tab.
        /// </summary>
        private MainViewSource _mainViewSource = MainViewSource.None;
        /// <summary>
        /// Time of the last accepted Refresh in milliseconds; 0 at start, so the first call always
        /// passes the 5 second check.
        /// </summary>
        private double _lastRefresh;
        private bool _isDriveEmpty;
        private ToursViewModel _acceptedToursViewModel;
        private ToursViewModel _openToursViewModel;
        private Vehicle _vehicle;
        private ReadOnlyUser _user;
        private bool _disableFilterOnVehicle;
        /// <summary>
        /// Set while GetTours runs, so a second call made meanwhile returns at once instead of
        /// loading twice.
        /// </summary>
        private bool _loadingTours;

        public MainViewModel(IRestConfig restConfig, ILogRestService logRestService)
        {
            _restConfig = restConfig;
            _logRestService = logRestService;
        }

        public bool IsFollowing => UpdateService != null && UpdateService.IsFollowing;
        public bool IsFollowingVisible => Settings.AppSettings.EnableFollowMeToggle;

        public bool IsDriveEmpty
        {
            get => _isDriveEmpty;
            set => this.SetProperty(() => IsDriveEmpty, ref _isDriveEmpty, value);
        }

        /// <summary>
        /// Built and prepared once on first read, then reused; the open tours list below works the
        /// same way.
        /// </summary>
        public ToursViewModel AcceptedToursViewModel => _acceptedToursViewModel ?? (_acceptedToursViewModel = InitializeToursViewModel(MainViewSource.MyTours, "MyTours".TranslateToUpper()));
        public ToursViewModel OpenToursViewModel => _openToursViewModel ?? (_openToursViewModel = InitializeToursViewModel(MainViewSource.AllTours, "AllTours".TranslateToUpper()));
        public IUserMessagePullService UserMessagePullService => Mvx.IoCProvider.Resolve<IUserMessagePullService>();

        private static ToursViewModel InitializeToursViewModel(MainViewSource sourceType, string title)
        {
            var vm = new ToursViewModel(sourceType, title);
            vm.Prepare();
            return vm;
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                _selectedTabIndex = value;
                // Index 0 maps to MyTours and any other index to AllTours; the MainViewSource
                // setter also raises Source.
                MainViewSource = (SelectedTabIndex == 0 ? MainViewSource.MyTours : MainViewSource.AllTours);
                RaisePropertyChanged(() => SelectedTabIndex);
            }
        }

        public MainViewSource MainViewSource
        {
            get => _mainViewSource;
            set
            {
                this.SetProperty(() => MainViewSource, ref _mainViewSource, value);
                RaisePropertyChanged(() => Source);
            }
        }

        /// <summary>
        /// The collection of the selected list, or null while MainViewSource is None.
        /// </summary>
        public ObservableCollection<TourItemViewModel> Source
        {
            get
            {
                switch (MainViewSource)
                {
                    case MainViewSource.MyTours:
                        return AcceptedToursViewModel.Source;
                    case MainViewSource.AllTours:
                        return OpenToursViewModel.Source;
                    default:
                        return null;
                }
            }
        }

        public Vehicle Vehicle
        {
            get => _vehicle;
            set => this.SetProperty(() => Vehicle, ref _vehicle, value);
        }

        public ReadOnlyUser User
        {
            get => _user;
            set => this.SetProperty(() => User, ref _user, value);
        }

        /// <summary>
        /// Stored in InternalSettings rather than a field. While the admin lock is on, every write
        /// shows an error and leaves the value unchanged.
        /// </summary>
        public override bool FilterOnVehicle
        {
            get => InternalSettings.FilterOnVehicle;
            set
            {
                if (DisableFilterOnVehicle)
                {
                    ShowError("TourFilterDisabledByAdmin");
                    return;
                }

                if (InternalSettings.FilterOnVehicle != value)
                {
                    InternalSettings.FilterOnVehicle = value;
                    RaisePropertyChanged(() => FilterOnVehicle);
                    // Starts a reload that keeps the current tab, without awaiting it, so the
                    // lists follow the new filter.
                    GetTours(true);
                }
            }
        }

        public override bool DisableFilterOnVehicle
        {
            get => _disableFilterOnVehicle;

            set => this.SetProperty(() => DisableFilterOnVehicle, ref _disableFilterOnVehicle, value);
        }

        public IMvxCommand SettingsCommand { get; private set; }
        public IMvxCommand CreateTourCommand { get; set; }
        public IMvxCommand MyToursCommand { get; private set; }
        public IMvxCommand AllToursCommand { get; private set; }

        public async Task ShowTripInfo()
        {
            await NavigationService.Navigate<SettingsViewModel>();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Refresh applies its 5 second throttle, so resuming soon after another refresh does
            // not reload.
            Refresh(true);
            UserMessagePullService.SetFocus();
        }

        public override async Task<bool> OnBackPressed()
        {
            // Back on this screen signs out, and returning true reports the press as handled.
            await SignOut();
            return true;
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            // Prepare rebuilds the commands and the filter state, which a restored instance does
            // not otherwise have, before the reload.
            Prepare();
            Refresh(true);
        }

        public override async Task Refresh(bool preventMultiRefresh = false)
        {
            // prevent multiple refresh events being called at the same time
            var time = DateTime.Now.Ticks / (double)TimeSpan.TicksPerMillisecond;
            // Returns unless more than 5000 ms have passed. Example: last refresh at 10,000 ms; a
            // call at 15,000 ms gives 10,000 < 10,000, which is false, so it returns; a call at
            // 15,001 ms proceeds.
            if (!(_lastRefresh < time - 5000)) return;

            _lastRefresh = time;
            // A non-null Source means a tab is already shown, so keep it; on the first load
            // GetTours picks the tab.
            await GetTours(Source != null);
        }

        public async Task AcceptTour(Tour tour)
        {
            // Nothing is sent when the accept conditions are not met.
            if (!await CheckTourAcceptConditions(tour))
                return;

            // The three callbacks, in order: switch to My Tours; reload the lists and open the
            // tour's details; switch to All Tours and reload the tours.
            await AcceptTour(tour,
                () =>
                {
                    SelectedTabIndex = 0;
                    MainViewSource = MainViewSource.MyTours;
                },
                async () =>
                {
                    UpdateSourceTours();
                    await ShowTourDetails(tour);
                },
                async () =>
                {
                    SelectedTabIndex = 1;
                    MainViewSource = MainViewSource.AllTours;
                    await GetTours(true);
                });
        }

        public async Task FinishTour(Tour tour)
        {
            // set tour status
            var s = await base.FinishTour(tour);
            // The status returned by the base call is written into the local tour, and IsFinished
            // is true only for Finished.
            tour.Status = s;
            tour.IsFinished = s == Status.Finished;

            // in the overview the second API call doesn't include user and vehicle for unaccepted
            if (tour.Status == Status.Open)
            {
                tour.User = null;
                tour.Vehicle = null;
            }

            // Reloads both lists so the tour moves to the section that matches its new status.
            UpdateSourceTours();
        }

        public async Task UndoTour(Tour tour)
        {
            // UpdateSourceTours is handed over as the callback that reloads both lists after the
            // undo.
            await UndoTour(tour, UpdateSourceTours);
        }

        public async Task ShowTourDetails(Tour selectedItem)
        {
            // A null selection does nothing, and without a connection only an error is shown.
            if (selectedItem == null)
                return;

            var networkActive = Mvx.IoCProvider.Resolve<IConnectivityPlugin>().IsConnected;

            if (!networkActive)
            {
                ShowError("CouldNotLoadTourDetails");
                return;
            }

            Tour tour;
            using (ShowLoadingDialog())
            {
                // Fetches a fresh copy of the tour by Id instead of passing on the list item, and
                // resets the static TourUniqueId before navigating.
                tour = await TourRestService.GetTourAsync(selectedItem.Id);
                TourDetailsViewModel.TourUniqueId = Guid.Empty;
            }

            if (tour == null)
            {
                ShowError("TourWasNull");
                return;
            }

            await NavigationService.Navigate<TourDetailsViewModel, Tour, bool>(tour);
        }

        public async Task GetTours(bool keepCurrentTabIndex)
        {
            // Guards against overlapping loads; the flag is cleared in finally.
            if (_loadingTours)
                return;

            _loadingTours = true;

            try
            {
                // A return inside try still runs finally, so _loadingTours is reset here too.
                if (_restConfig.Credentials == null)
                    return;

                var tours = await UpdateSourceTours();
                // A null result from UpdateService is treated as a failed load.
                if (tours == null)
                {
                    ShowError("CouldNotLoadTours");
                    return;
                }

                // Any accepted tour triggers the accept-condition check and starts location
                // tracking of type AcceptedTour.
                var myAcceptedTours = tours.OrderBy(x => x.Status).Where(x => x.Status == Status.Accepted).ToList();
                if (myAcceptedTours.Any())
                {
                    await CheckTourAcceptConditions(myAcceptedTours);
                    UpdateService.StartServices(LocationTrackingType.AcceptedTour);
                }

                // select my tours when it has tours, else all tours
                if (!keepCurrentTabIndex)
                {
                    // Example: with at least one tour in the accepted list the tab is 0, otherwise
                    // it is 1 (All Tours).
                    SelectedTabIndex = AcceptedToursViewModel.HasTours ? 0 : 1;
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and shown, and finally still clears the loading flag.
                _logRestService.LogError("Could not refresh the tours: " + e.Message);
                ShowError("CouldNotLoadTours");
            }
            finally
            {
                _loadingTours = false;
            }
        }

        public void MyToursClicked()
        {
            MainViewSource = MainViewSource.MyTours;
        }

        public void AllToursClicked()
        {
            MainViewSource = MainViewSource.AllTours;
        }

        public override void Prepare()
        {
            base.Prepare();

            RefreshCommand = new MvxCommand(() => Refresh());
            SettingsCommand = new MvxAsyncCommand(OpenSettings);
            CreateTourCommand = new MvxAsyncCommand(CreateTour);
            MyToursCommand = new MvxCommand(MyToursClicked);
            AllToursCommand = new MvxCommand(AllToursClicked);

            // Called on first show and again from ReloadFromBundle, so everything here is rebuilt
            // on restore.
            RefreshEnabled = true;
            Vehicle = AuthenticationService.Vehicle;
            User = AuthenticationService.User;

            // if the admin specifies we only want to have filtered tours that trumps user setting
            if (AuthenticationService.GeneralSettings.OnlyAllowFilteredTours)
            {
                // The order matters: FilterOnVehicle is set while DisableFilterOnVehicle is still
                // false, because the setter rejects writes once the lock is on.
                FilterOnVehicle = true;
                DisableFilterOnVehicle = true;
            }
            else
            {
                FilterOnVehicle = Settings.AppSettings.ShowToursByPlannedVehicle;
                DisableFilterOnVehicle = false;
            }
        }

        /// <summary>
        /// Builds a grouped list of tours for one tab. Each AddToCollection call appends one titled
        /// section. A null tour list, or a source type other than the two handled, gives an empty
        /// collection.
        /// </summary>
        public async Task<ObservableCollection<TourItemViewModel>> GetToursByType(MainViewSource sourceType)
        {
            var tours = await UpdateService.GetToursAsync(true);
            var t = new List<TourItemViewModel>();

            if (tours == null)
                return new ObservableCollection<TourItemViewModel>();

            if (sourceType == MainViewSource.AllTours)
            {
                var openTours = tours.Where(x => x.Status == Status.Open && !x.IsCancelled);
                // The vehicle filter applies when the user turned it on or the admin enforces it.
                // A tour matches when PlannedVehicleNumber equals the vehicle code, the username
                // or the user id, ignoring case. If Vehicle is null its code never matches, so
                // only the username or id can.
                if (FilterOnVehicle || DisableFilterOnVehicle)
                    openTours = openTours.Where(x =>
                    {
                        return x.PlannedVehicleNumber.Equals(Vehicle?.Code, StringComparison.CurrentCultureIgnoreCase) ||
                           x.PlannedVehicleNumber.Equals(User.Username, StringComparison.CurrentCultureIgnoreCase) ||
                           x.PlannedVehicleNumber.Equals(User.Id.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    });
                t.AddToCollection(openTours, "OpenTours".TranslateToUpper(), this);

                // Open tours that are cancelled get their own section, with the same vehicle
                // filter.
                var cancelledTours = tours.Where(x => x.Status == Status.Open && x.IsCancelled);
                if (FilterOnVehicle || DisableFilterOnVehicle)
                    cancelledTours = cancelledTours.Where(x =>
                    {
                        return x.PlannedVehicleNumber.Equals(Vehicle?.Code, StringComparison.CurrentCultureIgnoreCase) ||
                           x.PlannedVehicleNumber.Equals(User.Username, StringComparison.CurrentCultureIgnoreCase) ||
                           x.PlannedVehicleNumber.Equals(User.Id.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    });
                t.AddToCollection(cancelledTours, "CancelledTours".TranslateToUpper(), this);
            }
            else if (sourceType == MainViewSource.MyTours)
            {
                // My Tours also lists matching open tours, but only when the admin enforces the
                // filter and a vehicle is set.
                if (DisableFilterOnVehicle && Vehicle != null)
                {
                    var openTours = tours.Where(x => x.Status == Status.Open && !x.IsCancelled).Where(x =>
                    {
                        return x.PlannedVehicleNumber.Equals(Vehicle.Code, StringComparison.CurrentCultureIgnoreCase) ||
                            x.PlannedVehicleNumber.Equals(User.Username, StringComparison.CurrentCultureIgnoreCase) ||
                            x.PlannedVehicleNumber.Equals(User.Id.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    });
                    t.AddToCollection(openTours, "OpenTours".TranslateToUpper(), this);
                }

                // Accepted, finished and accepted-by-others sections are added without any vehicle
                // filter.
                var acceptedTours = tours.Where(x => x.Status == Status.Accepted);
                t.AddToCollection(acceptedTours, "AcceptedTours".TranslateToUpper(), this);

                var finishedTours = tours.Where(x => x.Status == Status.Finished);
                t.AddToCollection(finishedTours, "FinishedTours".TranslateToUpper(), this);

                var acceptedByOtherTours = tours.Where(x => x.Status == Status.AcceptedByOthers);
                t.AddToCollection(acceptedByOtherTours, "AcceptedByOthersTours".TranslateToUpper(), this);
            }

            return new ObservableCollection<TourItemViewModel>(t);
        }

        private async Task<ICollection<Tour>> UpdateSourceTours()
        {
            // Gets the tours first, then reloads both lists, each given this view model. Source is
            // raised because the selected list's collection may have changed. The fetched tours
            // are returned, possibly null, for GetTours to check.
            ICollection<Tour> tours = await UpdateService.GetToursAsync(true);

            await OpenToursViewModel.LoadTours(this);
            await AcceptedToursViewModel.LoadTours(this);

            RaisePropertyChanged(() => Source);

            CheckAndToggleUserMessageSections();

            return tours;
        }
    }
}
