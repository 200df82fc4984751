/*
 * Resolves localized UI texts by first looking the key up in the custom translations stored
 * through IFileStorageService for the current language, then falling back to the MvvmCross JSON
 * resources. When both give nothing, or give a text starting with "Ixrono.", the key itself is
 * returned. The formatting overload counts the placeholders in the resolved text and passes the
 * arguments only when their number matches, so a mismatched argument list formats with nulls
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.Plugin.JsonLocalization;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services
{
    public class MvxCustomLanguageBinder : MvxLanguageBinder
    {
        /// <summary>
        /// The registered text provider builder cast to TextProviderService; if the cast fails it
        /// is null, and GetTextFromTranslationFile then throws inside its try and returns an empty
        /// string.
        /// </summary>
        private readonly TextProviderService _textProviderBuilder;

        public MvxCustomLanguageBinder(string namespaceName, string typeName)
            : base(namespaceName, typeName)
        {
            _textProviderBuilder = Mvx.IoCProvider.Resolve<IMvxTextProviderBuilder>() as TextProviderService;
        }

        public override string GetText(string entryKey)
        {
            if (string.IsNullOrWhiteSpace(entryKey)) return entryKey;

            var result = GetTextFromTranslationFile(entryKey);
            if (string.IsNullOrWhiteSpace(result)) result = base.GetText(entryKey);
            // A result starting with "Ixrono." is treated as an unresolved lookup, so the key
            // is shown instead of a resource path.
            if (string.IsNullOrWhiteSpace(result) || result.StartsWith("Ixrono.", StringComparison.OrdinalIgnoreCase)) return entryKey;

            return result;
        }

        public override string GetText(string entryKey, params object[] args)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(entryKey)) return entryKey;

                var text = GetTextFromTranslationFile(entryKey);
                if (string.IsNullOrWhiteSpace(text)) text = base.GetText(entryKey);
                if (string.IsNullOrWhiteSpace(text) || text.StartsWith("Ixrono.", StringComparison.OrdinalIgnoreCase)) text = entryKey;

                // Example: in "{0} of {1:N0} {{x}}" the escaped braces are removed first, leaving
                // "{0}" and "{1:N0}", so count is 2.
                var pattern = "\\{\\d+(?:\\:?[^}]*)\\}";
                var pattern2 = "(\\{{2}|\\}{2})";
                var count = Regex.Matches(Regex.Replace(text, pattern2, ""), pattern).Count;

                var paramList = new object[count];

                // With any other number of arguments the array stays all null, so each placeholder
                // renders as empty text.
                if (args != null && count == args.Length)
                       args.CopyTo(paramList, 0);

                return string.Format(text, paramList);
            }
            catch
            {
                // Any failure, including a format error, falls back to the base binder's formatted
                // lookup.
                return base.GetText(entryKey, args);
            }
        }

        private string GetTextFromTranslationFile(string entryKey)
        {
            try
            {
                // Falls back to "en" when no language is selected yet, which can happen while the
                // text provider is still being built, and for English, whose id is empty.
                var languageCode = _textProviderBuilder.CurrentLanguage?.Id.EmptyAsNull() ?? "en";
                // Null when the language has no custom list or the key is not in it, which GetText
                // treats as a miss and sends to the JSON resources.
                return GetCustomTranslationsByLanguageCode(languageCode)?.FirstOrDefault(x => x.Key.IsEquals(entryKey))?.Value;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private System.Collections.Generic.List<KeyValue> GetCustomTranslationsByLanguageCode(string languageCode)
        {
            // Upper-cased before the dictionary lookup, e.g. "en" is looked up as "EN".
            languageCode = languageCode.ToUpperInvariant();
            // Read keyless with caching on, so after the first successful read later lookups come
            // from the in-memory cache instead of the file.
            var translations = Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<Translations>(null, null, true);

            if (translations != null && translations.ContainsKey(languageCode)) return translations[languageCode];

            return null;
        }
    }
}
