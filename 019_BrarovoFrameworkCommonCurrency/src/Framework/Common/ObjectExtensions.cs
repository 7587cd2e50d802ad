namespace Brarovo.Framework.Common
{
    public static class ObjectExtensions
    {
        /// <summary>ToString of the value, or null for a null value.</summary>
        public static string NullSafeToString<T>(this T value)
        {
            return value == null ? null : value.ToString();
        }

        /// <summary>True when the nullable value has no value.</summary>
        public static bool IsNull<T>(this T? value) where T : struct
        {
            return !value.HasValue;
        }

        /// <summary>True when the value equals one of the given values.</summary>
        public static bool In<T>(this T value, params T[] values)
        {
            return System.Linq.Enumerable.Contains(values, value);
        }

        /// <summary>True when the value equals none of the given values.</summary>
        public static bool NotIn<T>(this T value, params T[] values)
        {
            return !System.Linq.Enumerable.Contains(values, value);
        }
    }
}
