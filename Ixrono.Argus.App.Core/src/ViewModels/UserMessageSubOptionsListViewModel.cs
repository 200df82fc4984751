/*
 * Shows a list of message sub-options and closes with the one the user picks, or with null on
 * cancel, as its navigation result. The options arrive as the navigation parameter, are kept in
 * _parameter and are saved to the state bundle. Initialize then copies them into the observable
 * SubOptions. _parameter must be set by Prepare(parameter) or ReloadFromBundle before Initialize
 * runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.ViewModels.Rows;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class UserMessageSubOptionsListViewModel : ViewModelBase<List<UserMessageOptionViewModel>, UserMessageOptionViewModel>
    {
        private List<UserMessageOptionViewModel> _parameter;
        private ObservableCollection<UserMessageOptionViewModel> _subOptions;
        private UserMessageOptionViewModel _selectedOption;

        public ObservableCollection<UserMessageOptionViewModel> SubOptions
        {
            get => _subOptions;
            set => SetProperty(ref _subOptions, value);
        }

        public UserMessageOptionViewModel SelectedOption
        {
            get => _selectedOption;
            set => SetProperty(ref _selectedOption, value);
        }

        public IMvxCommand<UserMessageOptionViewModel> SelectSubOptionCommand { get; private set; }
        public IMvxCommand CancelCommand { get; private set; }

        public override void Prepare()
        {
            base.Prepare();

            SelectSubOptionCommand = new MvxAsyncCommand<UserMessageOptionViewModel>(SelectOption);
            CancelCommand = new MvxAsyncCommand(Cancel);
        }

        public override void Prepare(List<UserMessageOptionViewModel> parameter)
        {
            base.Prepare();

            _parameter = parameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // A new collection is built from the list's items, so adding to or removing from
            // SubOptions leaves _parameter unchanged.
            SubOptions = new ObservableCollection<UserMessageOptionViewModel>(_parameter);
        }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // The state is keyed by the base view model type, so ReloadFromBundle must use the
            // same type to find it again.
            bundle.SaveState<ViewModelBase<List<UserMessageOptionViewModel>>>(_parameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            _parameter = state.ReloadState<ViewModelBase<List<UserMessageOptionViewModel>>, List<UserMessageOptionViewModel>>();
        }

        private async Task SelectOption(UserMessageOptionViewModel userMessageSubOption)
        {
            await NavigationService.Close(this, userMessageSubOption);
        }

        private async Task Cancel()
        {
            // A null result tells the caller that no option was chosen.
            await NavigationService.Close<UserMessageOptionViewModel>(this, null);
        }
    }
}
