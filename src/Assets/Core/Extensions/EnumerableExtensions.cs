/*
 * Sequence and dictionary helpers in the manner of LINQ: joining to strings, running an action per
 * item, emptiness tests, searching, splitting, shuffling, random picks and lookups that fall back
 * to a default.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Core.Extensions
{
    public static class EnumerableExtensions
    {
        public static string JoinString<T>(this IEnumerable<T> source, string separator)
        {
            return string.Join(separator, source);
        }

        public static string JoinString<T>(this IEnumerable<T> source, string separator, Func<T, string> toString)
        {
            return string.Join(separator, source.Select(toString));
        }

        /// <summary>
        /// Runs the action on each item at once, unlike a lazy Select; ForEach below only forwards
        /// here.
        /// </summary>
        public static void Foreach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            source.Foreach(action);
        }

        public static bool None<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        public static bool None<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return !source.Any(predicate);
        }

        public static bool Empty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return !source.Any();
        }

        /// <summary>
        /// Returns the zero-based position of the first match, or -1 when none matches or the
        /// sequence is empty; for example [3, 8, 8] with x =&gt; x == 8 gives 1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                    return index;
                index++;
            }
            return -1;
        }

        public static HashSet<T> ToSet<T>(this IEnumerable<T> source)
        {
            return new HashSet<T>(source);
        }

        // Drops the last n items.
        public static IEnumerable<T> Drop<T>(this IEnumerable<T> source, int n)
        {
            // For example 5 items with n = 2 keep the first 3; an n above the count gives an empty
            // result through Math.Max, and n = 0 keeps everything.
            var list = source.ToList();
            return list.Take(Math.Max(0, list.Count - n));
        }

        /// <summary>
        /// Splits at index n; both parts read from one copied list, so n = 2 on [a, b, c] gives [a,
        /// b] and [c].
        /// </summary>
        public static Tuple<IEnumerable<T>, IEnumerable<T>> PartitionByIndex<T>(this IEnumerable<T> source, int n)
        {
            var list = source.ToList();
            return Tuple.Create(list.Take(n), list.Skip(n));
        }

        /// <summary>
        /// Fisher–Yates shuffle on a copy: from the last index down, each item swaps with one at a
        /// random index from 0 to i, since Next's upper bound is exclusive. The source keeps its
        /// order.
        /// </summary>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, Random random)
        {
            var list = source.ToList();
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
            return list;
        }

        /// <summary>
        /// UnityEngine.Random.Range's integer upper bound is exclusive, so any index from 0 to
        /// Count - 1 can come up; an empty sequence makes list[0] throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static T RandomElement<T>(this IEnumerable<T> source)
        {
            var list = source.ToList();
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// A null key returns default without calling TryGetValue, which would throw
        /// ArgumentNullException for a Dictionary.
        /// </summary>
        public static V ValueOrDefault<K, V>(this IDictionary<K, V> dictionary, K key)
        {
            V value;
            return key != null && dictionary.TryGetValue(key, out value) ? value : default(V);
        }

        /// <summary>
        /// Same as ValueOrDefault, but with a fallback the caller chooses.
        /// </summary>
        public static V GetValueOrDefault<K, V>(this IDictionary<K, V> dictionary, K key, V def = default(V))
        {
            V value;
            return key != null && dictionary.TryGetValue(key, out value) ? value : def;
        }
    }
}
