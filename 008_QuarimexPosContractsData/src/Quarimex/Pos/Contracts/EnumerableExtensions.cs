/*
 * Compares two collections as sets, ignoring order and duplicates: two nulls are equal, one null
 * is not, otherwise HashSet equality decides.
 */
using System.Collections.Generic;

namespace Quarimex.Pos.Contracts
{
    internal static class EnumerableExtensions
    {
        public static bool SetEquals<T>(this ICollection<T> first, ICollection<T> second) => first == null
                && second == null
                || first != null && second != null && new HashSet<T>(first).SetEquals(second);
    }
}
