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

        /// <summary>
        /// Adds the items to the collection in order.
        /// </summary>
        public static void AddRange<T, TItem>(ICollection<T> target, IEnumerable<TItem> items) where TItem : T
        {
            foreach (var item in items)
                target.Add(item);
        }


        /// <summary>
        /// Adds the item unless it is null.
        /// </summary>
        public static void AddIfNotNull<T>(this ICollection<T> target, T item) where T : class
        {
            if (item != null)
                target.Add(item);
        }

        /// <summary>
        /// A new set of the items, or null for null items.
        /// </summary>
        public static HashSet<T> ToHashSetOrNull<T>(this IEnumerable<T> items)
        {
            return items == null ? null : new HashSet<T>(items);
        }

        /// <summary>
        /// The items as a list: the same instance when it is already a list, else a new one.
        /// </summary>
        public static IList<T> ToListIfRequired<T>(this IEnumerable<T> items)
        {
            return items as IList<T> ?? new List<T>(items);
        }

        /// <summary>
        /// A read-only view of the list.
        /// </summary>
        public static IReadOnlyCollection<T> AsReadOnly<T>(this IList<T> list)
        {
            return new System.Collections.ObjectModel.ReadOnlyCollection<T>(list);
        }
    }
}
