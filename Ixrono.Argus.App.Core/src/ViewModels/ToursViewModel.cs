/*
 * Displays one category of tours, chosen by a MainViewSource, by asking the MainViewModel for its
 * rows. The source type and title are saved to and reloaded from the state bundle, so an instance
 * built by the parameterless constructor can recover them. Refresh does nothing until LoadTours
 * has stored a MainViewModel, since only LoadTours stores it.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class ToursViewConfig
    {
        public MainViewSource SourceType { get; set; }
        public string Title { get; set; }
    }

    public class ToursViewModel : ViewModelBase
    {
        private MainViewSource _sourceType;
        private MainViewModel _mainViewModel;
        private ObservableCollection<TourItemViewModel> _source = new ObservableCollection<TourItemViewModel>();

        public ToursViewModel() { }

        public ToursViewModel(MainViewSource sourceType, string title)
        {
            _sourceType = sourceType;
            Title = title;
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            var viewConfig = new ToursViewConfig
            {
                SourceType = _sourceType,
                Title = Title
            };

            bundle.SaveState<ToursViewModel>(viewConfig);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            var viewConfig = state.ReloadState<ToursViewModel, ToursViewConfig>();
            _sourceType = viewConfig.SourceType;
            Title = viewConfig.Title;
        }

        public ObservableCollection<TourItemViewModel> Source
        {
            get => _source;
            private set
            {
                SetProperty(ref _source, value);
                RaisePropertyChanged(() => HasTours);
                RaisePropertyChanged(() => HasNoTours);
            }
        }

        public bool HasTours => Source != null && Source.Count > 0;
        public bool HasNoTours => Source == null || Source.Count == 0;

        /// <summary>
        /// Returns early and keeps the current rows when no MainViewModel is given or it returns no
        /// data. The MainViewModel is stored only after data arrives.
        /// </summary>
        public async Task LoadTours(MainViewModel mainViewModel)
        {
            if (mainViewModel == null)
            {
                return;
            }

            var data = await mainViewModel.GetToursByType(_sourceType);

            if (data == null)
            {
                return;
            }

            _mainViewModel = mainViewModel;

            // On Android the collection is replaced through the Source setter, which also raises
            // HasTours and HasNoTours. On other platforms the existing collection is cleared and
            // refilled in place.
            if (Settings.Platform == Platform.Android)
            {
                Source = new ObservableCollection<TourItemViewModel>(data);
                return;
            }

            Source.Clear();

            foreach (var item in data)
            {
                Source.Add(item);
            }
        }

        /// <summary>
        /// Pressing back on this screen signs out and returns whatever SignOut reports.
        /// </summary>
        public override async Task<bool> OnBackPressed()
        {
            return await SignOut();
        }

        /// <summary>
        /// Delegates to the stored MainViewModel; before a successful LoadTours it does nothing.
        /// </summary>
        public override async Task Refresh(bool preventMultiRefresh = false)
        {
            if (_mainViewModel == null)
            {
                return;
            }

            await _mainViewModel.Refresh(preventMultiRefresh);
        }
    }
}
