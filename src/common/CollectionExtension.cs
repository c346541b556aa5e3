/*
 * Extension helpers that filter and project sequences, search arrays by equality or by predicate,
 * and pick a subset of a Container's items by a key looked up in a dictionary. The
 * sequence-returning methods are iterator blocks. Their predicates and converters therefore run
 * lazily, only while the caller enumerates, and they run again on each enumeration. The array
 * searches stop at the first match. When nothing matches they fall back to false or to the type's
 * default value.
 */
using System;
using System.Collections.Generic;
using ExportMusicListHTML.data;

namespace ExportMusicListHTML.common {
    /// <summary>
    /// Class này cung cấp các method mở rộng cho các interface
    /// của collection.
    /// </summary>
    public static class CollectionExtension {
        public static IEnumerable<T> GetEnumerableWithFilter<T>(this IEnumerable<T> iEnumerable, Predicate<T> isValid) {
            foreach (T item in iEnumerable) {
                if (isValid(item)) {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The filter runs before the conversion, and null results are then dropped as well. For
        /// example, if 5 items pass isValid and convert returns null for 2 of them, only 3 results
        /// are yielded.
        /// </summary>
        public static IEnumerable<TResult> SelectFilter<TSource, TResult>(this IEnumerable<TSource> iEnumerable, Func<TSource, TResult> convert, Predicate<TSource> isValid) {
            foreach (TSource item in iEnumerable) {
                if (isValid(item)) {
                    TResult result = convert(item);
                    if (result != null) {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Every item passes the filter, so this overload only converts and drops null results.
        /// </summary>
        public static IEnumerable<TResult> SelectFilter<TSource, TResult>(this IEnumerable<TSource> iEnumerable, Func<TSource, TResult> convert) {
            return iEnumerable.SelectFilter(convert, (item) => { return true; });
        }

        /// <summary>
        /// Each entry is compared with check.Equals(element), so a null entry in the array makes
        /// that call throw NullReferenceException.
        /// </summary>
        public static bool Contain<TSource, TResult>(this TSource[] arrays, TResult element) {
            foreach (TSource check in arrays) {
                if (check.Equals(element)) {
                    return true;
                }
            }
            return false;
        }

        public static bool Contain<TSource>(this TSource[] arrays, Predicate<TSource> isValid) {
            foreach (TSource check in arrays) {
                if (isValid(check)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On a miss, value is set to default(TSource), so the returned flag is the only way to
        /// tell a miss from a matching default entry.
        /// </summary>
        public static bool Contain<TSource>(this TSource[] arrays, Predicate<TSource> isValid, out TSource value) {
            foreach (TSource check in arrays) {
                if (isValid(check)) {
                    value = check;
                    return true;
                }
            }
            value = default(TSource);
            return false;
        }

        /// <summary>
        /// Works like the Contain overload with an out parameter but returns no flag:
        /// default(TSource) is returned both on a miss and for a matching default entry.
        /// </summary>
        public static TSource GetElement<TSource>(this TSource[] arrays, Predicate<TSource> isValid) {
            foreach (TSource check in arrays) {
                if (isValid(check)) {
                    return check;
                }
            }
            return default(TSource);
        }

        /// <summary>
        /// Hàm lấy tập phần tử dựa vào bộ lọc trong HashMap.
        /// </summary>
        public static IEnumerable<object> GetEnumerable(this Container container, Dictionary<String, Type> mapFilter, String keyFilter, String allItemKey = "All Items") {
            // The all-items key is tested first, so it does not need an entry in mapFilter.
            if (keyFilter.Equals(allItemKey)) {
                return container.GetEnumerable();
            }
            // The Dictionary indexer throws KeyNotFoundException for an absent key; the null check
            // below only covers a key that is mapped to null.
            Type elementType = mapFilter[keyFilter];
            if (elementType == null) {
                return null;
            }
            // Types are compared exactly, so an item whose type derives from elementType is not
            // included.
            return container.GetEnumerable((item) => { return item.GetType().Equals(elementType); });
        }

        public static IEnumerable<Object> GetEnumerable(this Container container, Dictionary<String, Predicate<Object>> mapFilter, String keyFilter) {
            // An absent key throws KeyNotFoundException here, as in the overload above; null is
            // returned only for a key stored with a null predicate.
            Predicate<Object> filter = mapFilter[keyFilter];
            if (filter == null) {
                return null;
            }
            return container.GetEnumerable(filter);
        }
    }
}
