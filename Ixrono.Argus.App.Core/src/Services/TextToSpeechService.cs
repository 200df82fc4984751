/*
 * Speaks text through Xamarin.Essentials when the text-to-speech setting is on and the current
 * language is Dutch, using the nl-NL locale. For every other language it returns without speaking,
 * and speech engine errors are logged instead of thrown.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Xamarin.Essentials;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;

namespace Ixrono.Argus.App.Core.Services
{
    public class TextToSpeechService : ITextToSpeechService
    {
        /// <summary>
        /// Matched against Locale.Language; if no installed locale has this value, defaultLocale is
        /// null and SpeakAsync gets options without a locale.
        /// </summary>
        private const string _useLocale = "nl-NL";

        private readonly IInternalSettings _internalSettings;
        private readonly TextProviderService _textProviderService;

        private Language CurrentLanguage => _textProviderService.CurrentLanguage;

        public TextToSpeechService(IInternalSettings internalSettings, TextProviderService textProviderService)
        {
            _internalSettings = internalSettings;
            _textProviderService = textProviderService;
        }

        public async Task SpeechText(string text)
        {
            // Returns at once when the setting is off, before any platform call.
            if (!_internalSettings.UseTextToSpeech) return;

            var locales = await TextToSpeech.GetLocalesAsync();

            // Compared by id, so any language whose id differs from the Dutch id returns without
            // speaking.
            if (CurrentLanguage.Id != Languages.Dutch.Id)
            {
                return;
            }

            var defaultLocale = locales.FirstOrDefault(e => e.Language == _useLocale);

            var settings = new SpeechOptions()
            {
                Locale = defaultLocale
            };
            try
            {
                await TextToSpeech.SpeakAsync(text, settings);
            }
            catch (System.Exception ex)
			{
                //Catch errors like "Engine not found."
                //See: https://github.com/xamarin/Essentials/issues/876
                //And: https://github.com/xamarin/Essentials/issues/948
                await Mvx.IoCProvider.Resolve<ILogRestService>().LogError("Failure during text to speech: " + ex.Message + " | StackTrace: " + ex.StackTrace);
			}
        }
    }
}
