/*
 * Backs a settings screen with translated titles and link texts, the app version, the supported
 * languages and two boolean preferences. Choosing a language updates the shared text provider and
 * stores the language through the file storage service. Toggling either preference changes the
 * inherited InternalSettings object in place, notifies the view, and then stores the whole object.
 * The language list and the preselected language are fixed in the constructor, and that
 * preselection already goes through the property's setter.
 */
using MvvmCross;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class SettingsViewModel : ViewModelBase
    {
        #region Fields

        private readonly TextProviderService _languageProvider;
        private readonly IFileStorageService _storageService;
        private Language _selectedLanguage;
        /// <summary>
        /// Lets only one SaveSettings call store the settings object at a time; the language setter
        /// does not take it.
        /// </summary>
        private object _locker = new object();

        #endregion


        public SettingsViewModel(IFileStorageService storageService, TextProviderService languageProvider)
        {
            _storageService = storageService;
            _languageProvider = languageProvider;
            // The preselection below searches this same list, so the bound selection is always one
            // of its items or null.
            Languages = Ixrono.Argus.App.Core.Languages.SupportedLanguages;

            if (_languageProvider.CurrentLanguage != null)
            {
                // The match is by Id, not by reference. Assigning through the property runs the
                // setter, so constructing the view model also writes the language back to the
                // provider and to storage. If no Id matches, the selection becomes null, and that
                // null is written as well.
                SelectedLanguage = Languages.FirstOrDefault(x => x.Id == _languageProvider.CurrentLanguage.Id);
            }
        }


        public override string Title { get { return "Settings".Translate(); } }
        public string HelpUrl { get { return "HelpUrl".Translate(); } }
        public string DisclaimerUrl { get { return "DisclaimerUrl".Translate(); } }
        public string TermsAndConditionsUrl { get { return "TermsAndConditionsUrl".Translate(); } }
        public string VersionNumber
        {
            get
            {
                // The plugin is resolved from the container on every read rather than being
                // injected.
                return Mvx
                    .IoCProvider
                    .Resolve<IAppInfoPlugin>()
                    .AppVersion;
            }
        }
        public List<Language> Languages { get; }
        public Language SelectedLanguage
        {
            get
            {
                return _selectedLanguage;
            }
            set
            {
                SetProperty(ref _selectedLanguage, value);
                 // Without a storage service, a new selection only changes the bound value, and
                 // the text provider is left as it was.
                 if(_storageService != null)
                {
                    _languageProvider.CurrentLanguage = SelectedLanguage;
                    _storageService.StoreObject(SelectedLanguage);
                }
           }
        }
        public bool AutoAcceptScannedTour
        {
            get { return InternalSettings.AutoAcceptScannedTours; }
            set
            {
                // The value is written onto the shared settings object before the view is notified
                // and the object is saved.
                InternalSettings.AutoAcceptScannedTours = value;
                RaisePropertyChanged(() => AutoAcceptScannedTour);

                SaveSettings();
            }
        }

        public bool UseTextToSpeech
        {
            get { return InternalSettings.UseTextToSpeech; }
            set
            {
                InternalSettings.UseTextToSpeech = value;
                RaisePropertyChanged(() => UseTextToSpeech);
                SaveSettings();
            }
        }


        private void SaveSettings()
        {
            lock (_locker)
            {
                // The cast passes the settings to StoreObject typed as Models.InternalSettings.
                _storageService.StoreObject((Models.InternalSettings)InternalSettings);
            }
        }
    }
}
