/*
 * Picks a random element from a list, an array or any sequence, and can also pop one out of a
 * list. Each call seeds a new System.Random from a fresh Guid's hash, so calls made in quick
 * succession get independent seeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeVel.Common.Extentions
{
    public static class CollectionExtentions
    {
        public static T GetRandomElement<T>(this List<T> list)
        {
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            // Next(0, n) returns 0 to n-1; with Count 3 that is 0, 1 or 2. An empty list gives 0,
            // and the indexer then throws.
            int chosenIndex = random.Next(0, list.Count);
            return list[chosenIndex];
        }

        public static T GetRandomElement<T>(this T[] list)
        {
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            int chosenIndex = random.Next(0, list.Length);
            return list[chosenIndex];
        }

        public static T GetRandomElement<T>(this IEnumerable<T> list)
        {
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            // The sequence is enumerated twice, once to count it and once to reach the index, so
            // it must yield the same items both times.
            int chosenIndex = random.Next(0, list.Count<T>());
            return list.ElementAt(chosenIndex);
        }

        public static T PopRandomElement<T>(this List<T> list)
        {
            var random = new System.Random(Guid.NewGuid().GetHashCode());
            int chosenIndex = random.Next(0, list.Count);
            var outVal = list[chosenIndex];
            // Remove takes out the first equal element, not the chosen index. For [5, 7, 5],
            // picking index 2 removes the 5 at index 0; the remaining contents are the same.
            list.Remove(outVal);
            return outVal;
        }
    }
}
