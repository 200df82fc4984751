/*
 * Shows the disclaimer in a chosen license language and records its acceptance. Choosing a
 * language switches the text provider's current language and refreshes the translated title,
 * button and disclaimer. The constructor preselects the provider's current language when
 * LicenseLanguages holds one with the same Id, otherwise English. Accepting is refused while
 * PermissionsDenied is set; otherwise the acceptance is stored and the app moves on to login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.Models;
using Xamarin.Essentials;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class EulaViewModel : ViewModelBase
    {
        private readonly TextProviderService _languageProviderService;
        private readonly IFileStorageService _storageService;

        private bool _permissionsDenied;
        public bool PermissionsDenied
        {
            get { return _permissionsDenied; }
            set { SetProperty(ref _permissionsDenied, value); }
        }

        public string DisclaimerUrl => "DisclaimerUrl".Translate();

        public List<Language> Languages => Ixrono.Argus.App.Core.Languages.LicenseLanguages;

        private Language _selectedLanguage;
        public Language SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                // The provider's language is switched first, so the title and the raised texts are
                // translated in the new language.
                _languageProviderService.CurrentLanguage = value;
                Title = "ImportantInfo".Translate();
                RaisePropertyChanged(() => AcceptButtonText);
                RaisePropertyChanged(() => DisclaimerText);
                SetProperty(ref _selectedLanguage, value);
            }
        }

        public string AcceptButtonText => "UseLocation".Translate();
        public string DisclaimerText => "Disclaimer".Translate();

        public IMvxCommand AcceptCommand { get; private set; }

        public EulaViewModel(TextProviderService textProviderService, IFileStorageService storageService)
        {
            _languageProviderService = textProviderService;
            _storageService = storageService;

            AcceptCommand = new MvxCommand(AcceptLicense);
            if (_languageProviderService.CurrentLanguage != null)
            {
                // Matched by Id; a current language that is not a license language gives null and
                // falls through to English.
                SelectedLanguage = Languages.FirstOrDefault(x => x.Id == _languageProviderService.CurrentLanguage.Id);
            }

            if (SelectedLanguage == null)
            {
                SelectedLanguage = Ixrono.Argus.App.Core.Languages.English;
            }
        }

        private async void AcceptLicense()
        {
            // PermissionsDenied is set from outside; while it is true an error is shown and
            // nothing is stored.
            if (PermissionsDenied)
            {
                ShowError("AccessDeniedLocation");
                return;
            }

            // The flag is stored before navigating, so acceptance persists even if navigation does
            // not complete.
            _storageService.StoreBoolean("eulaAccepted", true);

            await NavigationService.NavigateClearStack<LoginViewModel>();
        }
    }
}
