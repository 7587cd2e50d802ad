using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Framework.Common
{
    public static class SetExtensions
    {
        /// <summary>
        /// Adds every item to the set; items already in it are skipped.
        /// </summary>
        public static void AddRange<T>(this ISet<T> set, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                set.Add(item);
            }
        }

        /// <summary>
        /// The values that occur more than once, each given once.
        /// </summary>
        public static IEnumerable<T> GetDuplicates<T>(this IEnumerable<T> source)
        {
            return source.GroupBy(x => x).Where(g => g.Count() > 1).Select(g => g.Key);
        }

        /// <summary>
        /// The source itself when it already is a HashSet, otherwise a new set of its values.
        /// </summary>
        public static HashSet<T> ToHashSetIfRequired<T>(this IEnumerable<T> source)
        {
            return source as HashSet<T> ?? new HashSet<T>(source);
        }
    }
}
