/*
 * Passes objects between callers through an in-memory dictionary where each value is read once:
 * RetrieveFromCache returns and removes it, so a second read gives the type's default.
 */
using System.Collections.Generic;
using Ixrono.Argus.App.Core.Services.Interfaces;

namespace Ixrono.Argus.App.Core.Services
{
    public class TemporaryCacheService : ITemporaryCacheService
    {
        private Dictionary<string, object> _cache = new Dictionary<string, object>();

        public void StoreTemporaryObject(string key, object value)
        {
            if (_cache.ContainsKey(key))
                _cache[key] = value;
            else
                _cache.Add(key, value);
        }

        public TObject RetrieveFromCache<TObject>(string key)
        {
            if (_cache.ContainsKey(key))
            {
                // A value that is not a TObject throws an InvalidCastException here, before the
                // removal, so the entry stays in the cache.
                var value = (TObject) _cache[key];
                _cache.Remove(key);
                return value;
            }

            return default(TObject);
        }
    }
}
