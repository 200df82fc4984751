/*
 * Builds the MvvmCross JSON text provider and tracks the current language. On construction it
 * restores the language saved through IFileStorageService, or picks the supported language
 * matching the device language and falls back to the given default. Setting CurrentLanguage saves
 * the new language, loads its resources and raises LanguageChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross;
using MvvmCross.Plugin.JsonLocalization;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services
{
    public sealed class TextProviderService : MvxTextProviderBuilder
    {
        public event EventHandler LanguageChanged;

        private Language _currentLanguage;

        public TextProviderService(List<Language> supportedLanguages, Language defaultLanguage)
            : base(Languages.GeneralNamespace, Languages.RootFolder)
        {
            var localLanguage = Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<Language>();
            if (string.IsNullOrWhiteSpace(localLanguage?.Name))
            {
                var deviceLanguage = Mvx.IoCProvider.Resolve<IDeviceInfoPlugin>().Language;
                var language = supportedLanguages.FirstOrDefault(x => x.Id.IsEquals(deviceLanguage)) ?? defaultLanguage;
                // Goes through the setter so the choice is saved and its resources are loaded.
                CurrentLanguage = language;
            }
            else
            {
                // Set on the field, not through the setter, so the saved language is not stored
                // again and no event is raised.
                _currentLanguage = localLanguage;
                LoadResources(localLanguage.Id);
            }
        }

        public Language CurrentLanguage
        {
            get => _currentLanguage;
            set => ChangeLanguage(value);
        }

        /// <summary>
        /// One resource file, the default translations, used as both key and file name.
        /// </summary>
        protected override IDictionary<string, string> ResourceFiles => new Dictionary<string, string>
        {
            { Languages.DefaultTranslations, Languages.DefaultTranslations }
        };

        private void ChangeLanguage(Language language)
        {
            // Reference comparison: setting the same instance again does nothing, while another
            // instance with the same id reloads the resources.
            if (_currentLanguage == language || language == null) return;

            _currentLanguage = language;

            try
            {
                // Stored without a key, so it lands under the type name, where the constructor's
                // keyless RetrieveObject finds it.
                Mvx.IoCProvider.Resolve<IFileStorageService>().StoreObject(_currentLanguage);
            }
            catch
            {
                //Ignored
            }

            LoadResources(language.Id);
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
