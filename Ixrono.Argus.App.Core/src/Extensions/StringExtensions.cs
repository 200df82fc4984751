using System;
using System.Linq;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class StringExtensions
    {
        public static string FirstCharUpper(this string str)
        {
            // Lowercases everything after the first character, so "aBC" becomes "Abc". The string
            // must not be null.
            return new string(str.Select((ch, index) => index == 0 ? char.ToUpper(ch) : char.ToLower(ch)).ToArray());
        }

        public static bool IsEquals(this string s, string value)
        {
            return string.Compare(s, value, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static string EmptyAsNull(this string s)
        {
            // Whitespace-only strings also become null, so "  " maps to null.
            return s.IsEmpty(true) ? null : s;
        }

        public static bool IsEmpty(this string s, bool ignoreWhiteSpace = false)
        {
            return ignoreWhiteSpace ? string.IsNullOrWhiteSpace(s) : string.IsNullOrEmpty(s);
        }

        public static bool IsNotEmpty(this string s, bool ignoreWhiteSpace = false)
        {
            return ignoreWhiteSpace ? !string.IsNullOrWhiteSpace(s) : !string.IsNullOrEmpty(s);
        }

        public static bool StartsWithIgnoreCase(this string s, string value)
        {
            return s.StartsWith(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines whether the end of the input string instance matches the specified string, when compared using the specified comparison option.
        /// </summary>
        /// <param name="s">Input argument</param>
        /// <param name="c">A string to compare with this.</param>
        /// <returns>True if the end of the input string instance matches the value parameter; otherwise, false.</returns>
        public static bool EndsWithIgnoreCase(this string s, string c)
        {
            return s.EndsWith(c, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string s, string value)
        {
            // A null on either side gives false rather than throwing.
            if (s == null || value == null)
                return false;
            return s.ToLowerInvariant().Contains(value.ToLowerInvariant());
        }

        public static DateTime? TryParseStringToNullableDateTime(this string s)
        {
            try
            {
                // Parsing uses the current culture, so the same text can parse differently on
                // devices with other regional settings.
                if (string.IsNullOrEmpty(s))
                    return null;

                if (DateTime.TryParse(s.Trim(), out var result))
                    return result;

                return null;
            }
            catch
            {
                return null;
            }
        }

        public static int TryParseStringToInt(this string s)
        {
            // Null, empty, non-numeric and out-of-range text all give 0, which can't be told apart
            // from a real "0". Use the nullable variant when that matters.
            if (!int.TryParse(s, out var val))
                return 0;

            return val;
        }

        public static int? TryParseStringToNullableInt(this string s)
        {
            if (!int.TryParse(s, out var val))
                return null;

            return val;
        }

        /// <summary>
        /// "abcdef" with 3 gives "abc"; with 10 it gives "abcdef". The length must not be negative.
        /// </summary>
        public static string LimitLength(this string s, int length)
        {
            // Return null if our string is null
            if (s == null)
                return null;

            // If the length given is too long, return what we have.
            if (length > s.Length)
                length = s.Length;

            return s.Substring(0, length);
        }
    }
}
