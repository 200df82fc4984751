/*
 * Small LINQ-style helpers: adding to a possibly null collection, treating a null sequence as
 * empty in None, and keeping the first element per key in DistinctBy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds an item to the collection passed in, or to a new list when it is null, and returns
        /// the collection that holds the item.
        /// </summary>
        public static ICollection<TObject> AddSafe<TObject>(this ICollection<TObject> collection, TObject obj)
        {
            // The new list is not visible through the caller's null variable, so callers must use
            // the returned collection.
            if (collection == null)
            {
                collection = new List<TObject>();
            }

            collection.Add(obj);
            return collection;
        }

        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // A null comparer makes the HashSet use the key type's default equality.
            return source.DistinctBy(keySelector, null);
        }

        /// <summary>
        /// A null source counts as empty, so None returns true instead of throwing.
        /// </summary>
        public static bool None<TSource>(this IEnumerable<TSource> source)
        {
            return source == null || !Enumerable.Any(source);
        }

        public static bool None<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate)
        {
            return source == null || !Enumerable.Any(source, predicate);
        }

        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> comparer)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (keySelector == null) throw new ArgumentNullException("keySelector");

            // The iterator is a local function, so the argument checks above run at call time
            // rather than on first enumeration.
            return _(); IEnumerable<TSource> _()
            {
                var knownKeys = new HashSet<TKey>(comparer);
                foreach (var element in source)
                {
                    // HashSet.Add returns false for a key already seen, so only the first element
                    // per key is yielded, in source order.
                    if (knownKeys.Add(keySelector(element)))
                        yield return element;
                }
            }
        }
    }
}
