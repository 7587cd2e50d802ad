using System.Collections.Generic;
using Iesi.Collections.Generic;

namespace jalneLio.Common
{
    public static class LinkedHashSetExtensions
    {
        /// <summary>
        /// The distinct items in their first-seen order; a null sequence gives an empty set.
        /// </summary>
        public static LinkedHashSet<T> ToLinkedHashSetOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null ? new LinkedHashSet<T>() : new LinkedHashSet<T>(source);
        }
    }
}
