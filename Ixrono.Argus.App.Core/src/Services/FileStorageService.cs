/*
 * Persists objects as JSON files, and strings or booleans as text files, under one storage folder
 * through the MvvmCross file store, with an optional in-memory cache for objects. StoreObject and
 * RetrieveObject derive a key from the type name when none is given, so a keyless store and a
 * keyless retrieve of the same type meet at the same file. RetrieveObject consults the cache
 * before the file, UpdateCache fills the cache, and DeleteObject clears both. Every store and
 * retrieve method catches failures and reports them as false, null or the supplied default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MvvmCross.Base;
using MvvmCross.Plugin.File;

namespace Ixrono.Argus.App.Core.Services
{
    public class FileStorageService : Interfaces.IFileStorageService
    {
        /// <summary>
        /// Objects and text or boolean values use different extensions, so the same key can hold
        /// one JSON object and one text value side by side.
        /// </summary>
        private const string Json = ".json";
        private const string Text = ".txt";
        /// <summary>
        /// Folder relative to the file store root; every path is built from it in GetFullPath, and
        /// each write ensures the folder exists first.
        /// </summary>
        private const string StoragePath = "A2T/";
        private readonly IMvxFileStore _fileStore;
        private readonly IMvxJsonConverter _jsonConverter;
        /// <summary>
        /// Maps keys to stored or read instances and is shared by StoreObject, RetrieveObject and
        /// DeleteObject; writes to it lock on the dictionary itself.
        /// </summary>
        private Dictionary<string, object> _cache = new Dictionary<string, object>();

        public FileStorageService(IMvxFileStore fileStore, IMvxJsonConverter jsonConverter)
        {
            _fileStore = fileStore;
            _jsonConverter = jsonConverter;
        }

        /// <summary>
        /// Returns true once the JSON file is written and false if anything throws, so callers
        /// check the result instead of catching.
        /// </summary>
        public bool StoreObject<TObject>(TObject value, string uniqueKey = null, bool enableCaching = false)
            where TObject : class, new()
        {
            try
            {
                if (string.IsNullOrEmpty(uniqueKey))
                {
                    var objectType = typeof(TObject);
                    // For a generic type the key is its type argument names joined by dashes, e.g.
                    // Dictionary<string, Tour> gives "String-Tour"; a non-generic type such as
                    // Language gives "Language".
                    if (objectType.IsGenericType)
                    {
                        var typeArguments = objectType.GetGenericArguments();
                        uniqueKey = string.Join("-", typeArguments.Select(x => x.Name));
                    }
                    else uniqueKey = objectType.Name;
                }

                // Created before each write so the first store on a fresh install does not fail on
                // a missing folder.
                _fileStore.EnsureFolderExists(StoragePath);

                var serializedData = _jsonConverter.SerializeObject(value);
                _fileStore.WriteFile(GetFullPath(uniqueKey, Json), serializedData);

                // The cache holds the same instance that was passed in, so changing it later shows
                // up in cached reads without a new store. A store without caching drops the cached
                // copy, so the new file is read.
                if (enableCaching) UpdateCache(uniqueKey, value);
                else lock (_cache) _cache.Remove(uniqueKey);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns defaultValue when neither the cache nor the file holds the key, or when reading
        /// or deserializing throws.
        /// </summary>
        public TObject RetrieveObject<TObject>(string uniqueKey = null, TObject defaultValue = null, bool enableCaching = false)
            where TObject : class, new()
        {
            try
            {
                if (string.IsNullOrEmpty(uniqueKey))
                {
                    var objectType = typeof(TObject);
                    // Must derive the key exactly as StoreObject does, or a keyless retrieve would
                    // look for a different file than the keyless store wrote.
                    uniqueKey = objectType.IsGenericType
                        ? string.Join("-", objectType.GetGenericArguments().Select(x => x.Name))
                        : objectType.Name;
                }

                // The cache is checked even when enableCaching is false, so an entry cached once
                // keeps being returned in place of the file until it is stored again or deleted.
                var result = LoadFromCache<TObject>(uniqueKey);
                if (result != null) return result;

                if (_fileStore.TryReadTextFile(GetFullPath(uniqueKey, Json), out var stringData))
                {
                    result = _jsonConverter.DeserializeObject<TObject>(stringData);
                    if (enableCaching) UpdateCache(uniqueKey, result);
                    return result;
                }

                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public void DeleteObject(string uniqueKey = null)
        {
            // There is no type-derived default here, so objects stored without a key cannot be
            // deleted through this method.
            if (string.IsNullOrEmpty(uniqueKey)) return;

            // The cache entry is dropped first so a later RetrieveObject cannot return the deleted
            // object from memory.
            lock (_cache) _cache.Remove(uniqueKey);
            var fullPath = GetFullPath(uniqueKey, Json);
            if (_fileStore.Exists(fullPath)) _fileStore.DeleteFile(fullPath);
        }

        public bool StoreText(string uniqueKey, string value)
        {
            try
            {
                _fileStore.EnsureFolderExists(StoragePath);
                _fileStore.WriteFile(GetFullPath(uniqueKey, Text), value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes bool.ToString, "True" or "False", which RetrieveBoolean parses back.
        /// </summary>
        public bool StoreBoolean(string uniqueKey, bool value)
        {
            try
            {
                _fileStore.EnsureFolderExists(StoragePath);
                _fileStore.WriteFile(GetFullPath(uniqueKey, Text), value.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string RetrieveText(string uniqueKey)
        {
            try
            {
                return _fileStore.TryReadTextFile(GetFullPath(uniqueKey, Text), out var text) ? text : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the file exists and parses as true; a missing file, unparsable
        /// text or an exception all give false.
        /// </summary>
        public bool RetrieveBoolean(string uniqueKey)
        {
            try
            {
                return _fileStore.TryReadTextFile(GetFullPath(uniqueKey, Text), out var text)
                       && bool.TryParse(text, out var value) && value;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the store and retrieve methods, this lets file store exceptions reach the caller.
        /// </summary>
        public void DeleteText(string uniqueKey)
        {
            var fullPath = GetFullPath(uniqueKey, Text);
            if (_fileStore.Exists(fullPath)) _fileStore.DeleteFile(fullPath);
        }

        /// <summary>
        /// Example: key "Language" with the JSON extension gives "A2T/Language.json".
        /// </summary>
        private static string GetFullPath(string uniqueKey, string extension)
        {
            return Path.Combine(StoragePath, uniqueKey + extension);
        }

        /// <summary>
        /// Gives null both when the key is absent and when the cached value is not a TObject, and
        /// RetrieveObject then falls back to the file.
        /// </summary>
        private TObject LoadFromCache<TObject>(string uniqueKey)
            where TObject: class
        {
            return _cache.ContainsKey(uniqueKey) ? _cache[uniqueKey] as TObject : default;
        }

        /// <summary>
        /// Null values are ignored, so a failed deserialization cannot put an entry in the cache
        /// that would hide the file.
        /// </summary>
        public void UpdateCache(string uniqueKey, object value)
        {
            if (value == null) return;

            lock (_cache)
            {
                if (_cache == null) _cache = new Dictionary<string, object>();
                if (_cache.ContainsKey(uniqueKey)) _cache[uniqueKey] = value;
                else _cache.Add(uniqueKey, value);
            }
        }
    }
}
