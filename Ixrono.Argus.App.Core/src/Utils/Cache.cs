/*
 * A keyed store in which each entry expires a set number of seconds after its last write, with
 * keys reduced to their ToString text. Values and expiry times sit in two concurrent dictionaries
 * that writes, removals and expiry cleanup change together under one lock. Reads either take the
 * lock or, when lockless reads are allowed, first try an unlocked check for an unexpired entry and
 * otherwise fall back to the locked path. Expired entries are dropped only when Get or ContainsKey
 * finds them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Core.Utils
{
    public class Cache<TKey, TValue>
    {
        private readonly object _lock = new object();
        private readonly ConcurrentDictionary<string, TValue> _cache = new ConcurrentDictionary<string, TValue>();
        private readonly ConcurrentDictionary<string, DateTime> _cacheExpireDates = new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Zero means entries never expire. Any other value is added to the local clock on each
        /// write, so 3600 gives one hour, and a negative value leaves the entry already expired.
        /// </summary>
        private readonly int _expireTimeInSecs;
        private readonly bool _allowLocklessReads;

        public Cache(int expireTimeInSecs, bool allowLocklessReads)
        {
            _expireTimeInSecs = expireTimeInSecs;
            _allowLocklessReads = allowLocklessReads;
        }

        /// <summary>
        /// The default lifetime is one hour. Reads skip the lock while an entry is still unexpired.
        /// </summary>
        public static Cache<TKey, TValue> FastNoLock(int expireTimeInSecs = 60 * 60)
        {
            return new Cache<TKey, TValue>(expireTimeInSecs, allowLocklessReads: true);
        }
        
        public static Cache<TKey, TValue> ThreadSafe(int expireTimeInSecs = 60 * 60)
        {
            return new Cache<TKey, TValue>(expireTimeInSecs, allowLocklessReads: false);
        }

        public void AddOrUpdate(TKey key, TValue value)
        {
            // Null keys are ignored here, and Get and ContainsKey treat them as absent, because
            // GetKey calls ToString on them.
            if (key == null) return;

            lock (_lock)
            {
                // Keys with equal ToString text share one entry. For a key type without its own
                // ToString, every key gives the type name and so maps to the same slot.
                _cache[GetKey(key)] = value;
                _cacheExpireDates[GetKey(key)] = _expireTimeInSecs == 0 ? DateTime.MaxValue : DateTime.Now.AddSeconds(_expireTimeInSecs);
            }
        }

        public bool Remove(TKey key)
        {
            if (key == null) return false;
            
            lock (_lock)
            {
                _cacheExpireDates.TryRemove(GetKey(key), out _);
                return _cache.TryRemove(GetKey(key), out _);
            }
        }

        public TValue Get(TKey key)
        {
            if (key == null) return default;

            // The unlocked path is taken only for a known, unexpired date. Another thread may
            // remove or replace the value between the two lookups, in which case this returns
            // default.
            if (_allowLocklessReads && _cacheExpireDates.TryGetValue(GetKey(key), out var val) && val > DateTime.Now)
            {
                return _cache.TryGetValue(GetKey(key), out var value) ? value : default;
            }

            lock (_lock)
            {
                // A missing key and a stored default value both return default. Use ContainsKey to
                // tell them apart.
                if (_cacheExpireDates.TryGetValue(GetKey(key), out var expireDate))
                {
                    if (expireDate > DateTime.Now)
                    {
                        return _cache.TryGetValue(GetKey(key), out var value) ? value : default;
                    }
                    else
                    {
                        // The expired entry is removed here, under the lock, so that both
                        // dictionaries lose it together.
                        _cache.TryRemove(GetKey(key), out _);
                        _cacheExpireDates.TryRemove(GetKey(key), out _);
                    }
                }

                return default;
            }
        }

        public bool ContainsKey(TKey key)
        {
            if (key == null) return false;

            if (_allowLocklessReads && _cacheExpireDates.TryGetValue(GetKey(key), out var val) && val > DateTime.Now)
            {
                return _cache.ContainsKey(GetKey(key));
            }

            lock (_lock)
            {
                if (_cacheExpireDates.TryGetValue(GetKey(key), out var expireDate))
                {
                    if (expireDate > DateTime.Now)
                    {
                        return _cache.ContainsKey(GetKey(key));
                    }
                    _cache.TryRemove(GetKey(key), out _);
                    _cacheExpireDates.TryRemove(GetKey(key), out _);
                }

                return false;
            }
        }

        /// <summary>
        /// The count still includes entries whose time has passed but that no Get or ContainsKey
        /// has removed yet. The filter sees the string form of each key.
        /// </summary>
        public int Count(Func<KeyValuePair<string, TValue>, bool> filter = null)
        {
            if (_allowLocklessReads)
            {
                return filter == null
                    ? _cache.Count
                    : _cache.Count(filter);
            }
            
            lock (_lock)
            {
                return filter == null
                    ? _cache.Count
                    : _cache.Count(filter);
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                _cacheExpireDates.Clear();
                _cache.Clear();
            }
        }

        private string GetKey(TKey key)
        {
            return key.ToString();
        }
    }
}
