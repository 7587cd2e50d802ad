using System.Collections.Generic;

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
    }
}
