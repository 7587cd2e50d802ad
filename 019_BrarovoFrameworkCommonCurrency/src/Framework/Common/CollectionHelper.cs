using System.Collections.Generic;

namespace Brarovo.Framework.Common
{
    public static class CollectionHelper
    {
        /// <summary>
        /// Replaces the content of the collection with the given items (none for null), keeping
        /// the collection instance.
        /// </summary>
        public static void Set<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            target.Clear();
            if (items == null)
                return;
            foreach (var item in items)
                target.Add(item);
        }
    }
}
