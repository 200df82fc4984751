/*
 * Dialog view model that shows a message with yes and no buttons and closes with true or false as
 * its result. The config given to Prepare(parameter) is kept in a field and saved to and restored
 * from the bundle, so the dialog can be rebuilt after its state is reloaded. Initialize then
 * copies the config into the bound properties. The commands are created in the parameterless
 * Prepare, which must run before either button is used.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class YesNoDialogViewModel : ViewModelBase<YesNoDialogConfig, bool>
    {
        private YesNoDialogConfig _initialParameter;
        private string _message;
        private string _yesButtonText;
        private string _noButtonText;
        private bool _hideIcon;

        public string Message
        {
            get => _message;
            set => SetProperty(() => Message, ref _message, value);
        }
        
        public string YesButtonText
        {
            get => _yesButtonText;
            set => SetProperty(() => YesButtonText, ref _yesButtonText, value);
        }
        
        public string NoButtonText
        {
            get => _noButtonText;
            set => SetProperty(() => NoButtonText, ref _noButtonText, value);
        }
        
        public bool HideIcon
        {
            get => _hideIcon;
            set => SetProperty(() => HideIcon, ref _hideIcon, value);
        }

        public IMvxCommand YesCommand { get; private set; }
        
        public IMvxCommand NoCommand { get; private set; }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);

            // Stores the config keyed by this view model type, and ReloadFromBundle reads it back
            // under the same type.
            bundle.SaveState<YesNoDialogViewModel>(_initialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);

            _initialParameter = state.ReloadState<YesNoDialogViewModel, YesNoDialogConfig>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Needs _initialParameter to be set first, by Prepare(parameter) or by
            // ReloadFromBundle. If neither ran, this line fails on null.
            Message = _initialParameter.Message;
            YesButtonText = _initialParameter.Yes;
            NoButtonText = _initialParameter.No;
            HideIcon = _initialParameter.HideIcon;
        }

        public override void Prepare(YesNoDialogConfig parameter)
        {
            _initialParameter = parameter;    
        }

        public override void Prepare()
        {
            base.Prepare();

            // Each button closes this dialog and hands its bool to the caller awaiting the result:
            // false for no, true for yes.
            NoCommand = new MvxCommand(() => NavigationService.Close(this, false));
            
            YesCommand = new MvxCommand(() => NavigationService.Close(this, true));
        }

        public override async Task<bool> OnBackPressed()
        {
            return true;
        }
    }

    /// <summary>
    /// Input for the dialog: the message, the captions for the yes and no buttons, and whether to
    /// hide the icon.
    /// </summary>
    public class YesNoDialogConfig
    {
        public string Message { get; set; }
        public string Yes { get; set; }
        public string No { get; set; }
        public bool HideIcon { get; set; }
    }
}
