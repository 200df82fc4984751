/*
 * String extensions that look up translated text by key in the general language namespace.
 */
using Ixrono.Argus.App.Core.Services;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class TranslationsExtensions
    {
        /// <summary>
        /// Created on the first Translate call and reused by every later call.
        /// </summary>
        static MvxCustomLanguageBinder _textSource;
        public static string Translate(this string entryKey,  params object[] args)
        {
            if (_textSource == null)
                _textSource = new MvxCustomLanguageBinder(Languages.GeneralNamespace, Languages.DefaultTranslations);

            return _textSource.GetText(entryKey, args);
        }

        public static string TranslateToUpper(this string entryKey, params object[] args)
        {
            // A null translation stays null instead of throwing.
            return entryKey.Translate(args)?.ToUpperInvariant();
        }
    }
}
