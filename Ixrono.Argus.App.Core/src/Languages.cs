/*
 * Defines the app's display languages with their codes, a few resource naming constants, and two
 * language lists, each sorted by display name.
 */
using Ixrono.Argus.App.Core.Models;
using System.Collections.Generic;
using System.Linq;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core
{
    public static class Languages
    {
        public const string RootFolder = "BabelResources";
        public const string GeneralNamespace = "Ixrono.Argus.App";
        public const string ViewModel = "ViewModel";
        public const string DefaultTranslations = "Translations";

        public static Language Dutch = new Language("Nederlands", "nl", "");
        public static Language English = new Language("English", "", "");
        public static Language French = new Language("Français", "fr", "");
        public static Language German = new Language("Deutsch", "de", "");
        public static Language Danish = new Language("Dansk", "dk", "");
        public static Language Czech = new Language("Čeština", "cs", "");
        public static Language Polish = new Language("Polskie", "pl", "");
        public static Language Romanian = new Language("Română", "ro", "");
        public static Language Spanish = new Language("Español", "es", "");
        public static Language Turkish = new Language("Türk", "tr", "");
        public static Language Greek = new Language("Ελληνικά", "el", "");
        public static Language Swedish = new Language("Svenska", "sv", "");
        public static Language Russian = new Language("Русский", "ru", "");
        public static Language Bulgarian = new Language("български", "bg", "");
        /// <summary>
        /// Static initializers run in textual order, so this list must stay below the Language
        /// fields it uses, or it would hold nulls. OrderBy on Name uses the current culture's
        /// string comparer at type initialization, so the order follows display names rather than
        /// this listing.
        /// </summary>
        public static List<Language> SupportedLanguages = new List<Language>
        {
            Dutch,
            English,
            Czech,
            French,
            German,
            Polish,
            Romanian,
            Spanish,
            Turkish,
            Danish,
            Greek,
            Swedish,
            Russian,
            Bulgarian
        }.OrderBy(x => x.Name).ToList();

        /// <summary>
        /// Holds only Dutch and English; sorting by Name puts English first, since "English" sorts
        /// before "Nederlands".
        /// </summary>
        public static List<Language> LicenseLanguages = new List<Language>()
        {
            Dutch, English
        }.OrderBy(x => x.Name).ToList();
    }
}
