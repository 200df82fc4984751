/*
 * Dictionary helpers that add without failing on an existing key, merge two dictionaries, read
 * with fallbacks, and add or replace.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// An existing key keeps its current value; the new value is dropped instead of throwing as
        /// Dictionary.Add would.
        /// </summary>
        public static void AddSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                return;
            }

            dictionary.Add(key, value);
        }

        /// <summary>
        /// Keys already in this dictionary win, and only keys missing here are copied from
        /// otherDictionary.
        /// </summary>
        public static void MergeWith<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> otherDictionary)
        {
            foreach (var keyValuePair in otherDictionary)
            {
                dictionary.AddSafe(keyValuePair.Key, keyValuePair.Value);
            }
        }

        /// <summary>
        /// A null key gives default (null for reference types). A missing key gives a fresh TValue
        /// that is not stored in the dictionary.
        /// </summary>
        public static TValue GetValueOrNew<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
            where TValue : new()
        {
            if (key == null)
            {
                return default(TValue);
            }

            if (!dictionary.TryGetValue(key, out var value))
            {
                return new TValue();
            }

            return value;
        }

        /// <summary>
        /// Unlike GetValueOrNew there is no null-key check, so a null key reaches TryGetValue,
        /// which throws.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            if (!dictionary.TryGetValue(key, out TValue value))
            {
                return default(TValue);
            }
            return value;
        }

        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
                return;
            }

            dictionary.Add(key, value);
        }
    }
}
