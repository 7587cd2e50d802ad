/*
 * Type helpers built on reflection: readable names for generic types, and a name-to-value map of
 * public constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace jalneLio.Common
{
    public static class TypeExtensions
    {
        public static string GetFriendlyName(this Type type)
        {
            // FullName is null for generic parameters such as T, so Name is used and List`1 is
            // shown as "List<T>".
            string friendlyName = type.FullName ?? type.Name;
            if (!type.IsGenericType)
            {
                return friendlyName;
            }

            // Cutting at the backtick drops the arity and the bracketed argument list, which the
            // recursion rebuilds. Dictionary<string, List<int>> becomes
            // "System.Collections.Generic.Dictionary<System.String,
            // System.Collections.Generic.List<System.Int32>>".
            string typeName = friendlyName.Split('`')[0];
            IEnumerable<string> typeArgs = type.GetGenericArguments().Select(t => t.GetFriendlyName());
            friendlyName = typeName + "<" + string.Join(", ", typeArgs) + ">";

            return friendlyName;
        }

        /// <summary>
        /// IsLiteral without IsInitOnly selects const fields, not static readonly ones.
        /// FlattenHierarchy adds public constants from base types. FieldType must be exactly T, so
        /// a const string A = "x" gives the entry "A" with value "x".
        /// </summary>
        public static IDictionary<string, T> GetAllPublicConstantValues<T>(this Type type) =>
            type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(T))
                .ToDictionary(x => x.Name, x => (T)x.GetRawConstantValue());
    }
}
