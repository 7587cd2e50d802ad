/*
 * Caches enum metadata for each enum type T in the generic class, built from Enum.GetValues and
 * Enum.GetNames, and exposes it through the non-generic EnumUtils wrappers. The non-generic class
 * adds name-based conversion between enum types, validated parsing, flag removal, and error-code
 * strings. Error-code strings join a headline, taken from ErrorCodesContainerAttribute on the
 * member or the type, with the member name. Reflection results for headlines and
 * ErrorCodeDescriptionAttribute lookups are memoised in concurrent dictionaries keyed by Type or
 * MemberInfo.
 */
namespace jalneLio.Common
{
    using Enums.Attributes;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    /// <summary>Статический класс обертка для получения элементов Enum с применением генериков.</summary>
    /// <typeparam name="T">Объект типа Enum.</typeparam>
    public static class EnumUtils<T> where T : struct, Enum
    {
        /// <summary>
        /// Enum.GetValues sorts members by the unsigned magnitude of their values, so this array is
        /// in that order, and negative members come after positive ones.
        /// </summary>
        private static readonly T[] Values = Enum.GetValues(typeof(T)).Cast<T>().ToArray();

        private static Dictionary<int, string> namesByValueHolder;

        private static Dictionary<string, T> valuesByNameHolder;

        /// <summary>
        /// Built on first use. The cast through object unboxes, so it works only for enums whose
        /// underlying type is int. Members that share a value fall into one group, and the first
        /// name in Values order wins.
        /// </summary>
        private static Dictionary<int, string> NamesByValue => namesByValueHolder ??
            (namesByValueHolder = Values.GroupBy(k => (int)(object)k).ToDictionary(g => g.Key, g => g.First().ToString()));

        /// <summary>
        /// Keys use the default ordinal comparer, so lookups by name are case-sensitive.
        /// </summary>
        private static Dictionary<string, T> ValuesByName => valuesByNameHolder ??
            (valuesByNameHolder = Enum.GetNames(typeof(T)).ToDictionary(k => k, v => (T)Enum.Parse(typeof(T), v)));

        /// <summary>Функция-обертка для получения значений Enum.</summary>
        /// <returns>Коллекция значений Enum.</returns>
        public static ICollection<T> GetValues()
        {
            return Values;
        }

        public static IEnumerable<T> GetFlags(T value)
        {
            // Keeps the members whose bits are all set in value and that pass
            // BitwiseHelper.CheckOnlyOneBitIsSet on their int value. With A=1, B=2, AB=3 and value
            // A|B, the single-bit check decides whether AB is listed. A zero member always
            // satisfies HasFlag, so it is listed only if that check accepts 0.
            return Values.Where(x => value.HasFlag(x) && BitwiseHelper.CheckOnlyOneBitIsSet((int)(object)x));
        }

        /// <summary>Возвращает элементы объекта типа .</summary>
        /// <returns></returns>
        public static Dictionary<int, string> ToDictionary()
        {
            return NamesByValue.ToDictionary();
        }

        public static Dictionary<string, T> ToDictionaryByName()
        {
            return ValuesByName.ToDictionary();
        }

        /// <summary>Возвращает последний элемент объекта типа Enum.</summary>
        /// <returns>Последний элемент объекта типа Enum.</returns>
        public static T GetLast()
        {
            // Returns the member with the largest unsigned value. An enum with no members makes
            // the index -1, which throws.
            return Values[Values.Length - 1];
        }

        /// <summary>
        /// Пытается получить значение перечисления по его имени
        /// </summary>
        /// <param name="valueName">Имя элемента</param>
        /// <param name="result">Результат поиска или default(T)</param>
        /// <returns>true - найден элемент, false - не найден</returns>
        public static bool TryGetByName(string valueName, out T result)
        {
            // On a miss, result is default(T).
            return ValuesByName.TryGetValue(valueName, out result);
        }

        /// <summary>
        /// The member with the given name (case-sensitive); an unknown name throws.
        /// </summary>
        public static T GetByName(string valueName)
        {
            return ValuesByName.TryGetValue(valueName, out var result)
                ? result
                : throw new ArgumentOutOfRangeException(nameof(valueName), valueName, "Unknown " + typeof(T).Name + " name.");
        }
    }

    /// <summary>Статический класс для получения элементов объекта типа Enum.</summary>
    public static class EnumUtils
    {
        /// <summary>Возвращает последний элемент объекта типа Enum.</summary>
        /// <typeparam name="T">Объект типа .</typeparam>
        /// <returns>Последний элемент объекта типа Enum.</returns>
        public static T GetLast<T>() where T : struct, Enum
        {
            return EnumUtils<T>.GetLast();
        }

        /// <summary>Возвращает последний элемент объекта типа Enum.</summary>
        /// <param name="enumType">Объект типа Type.</param>
        /// <returns>Последний элемент объекта типа Enum.</returns>
        public static int GetLast(Type enumType)
        {
            // Unboxing the last value to int requires an int underlying type, like the generic
            // caches.
            if (!enumType.IsEnum) throw new ArgumentException(string.Format("Type {0} is not enum", enumType));
            var values = Enum.GetValues(enumType);
            return (int)values.GetValue(values.Length - 1);
        }

        public static ICollection<object> GetValues(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>().ToArray();
        }

        public static ICollection<T> GetValues<T>() where T : struct, Enum
        {
            return EnumUtils<T>.GetValues();
        }

        public static IEnumerable<T> GetFlags<T>(T value) where T : struct, Enum
        {
            return EnumUtils<T>.GetFlags(value);
        }

        public static T GetEnumValue<T>(this string value) where T : struct, Enum
        {
            // Enum.Parse accepts member names, numeric strings and comma-separated name lists, and
            // throws on anything else.
            return (T)Enum.Parse(typeof(T), value);
        }

        public static T GetRandom<T>() where T : struct, Enum
        {
            var values = GetValues<T>().ToArray();
            // A new Random is created on every call, and the upper bound is exclusive, so any
            // index from 0 to Length-1 can come out.
            var i = new Random().Next(0, values.Length);
            return values[i];
        }

        /// <summary>
        /// Maps between enum types by member name and then requires the numeric values to match.
        /// Source Red=1 and target Red=2 fail the second check. A source value with no name prints
        /// as its number, for example "5", and that parses to 5 in TResult, so it passes both
        /// checks.
        /// </summary>
        public static TResult Convert<T, TResult>(T value) where T : struct, Enum
                                                           where TResult : struct, Enum
        {
            var destType = typeof(TResult);
            if (!Enum.TryParse(value.ToString(), out TResult destValue))
                throw new ArgumentOutOfRangeException(nameof(value), value, $"Value {value} was not found in type {destType}.");

            var valueInt = System.Convert.ToInt32(value);
            var destValueInt = System.Convert.ToInt32(destValue);

            if (valueInt != destValueInt)
                throw new ArgumentOutOfRangeException(nameof(value), value, $"Value {value}={valueInt} of type {typeof(T)} is not equal to {destValue}={destValueInt} in type {destType}.");
            return destValue;
        }

        public static TResult? Convert<T, TResult>(T? value) where T : struct, Enum
                                                           where TResult : struct, Enum
        {
            if (value.HasValue)
                return Convert<T, TResult>(value.Value);
            return null;
        }

        /// <summary>
        /// Parsing alone accepts numbers outside the enum. For example, "5" parses, but it is
        /// rejected here unless a member with value 5 exists. A flags combination such as "A, B" is
        /// rejected unless some single member has that combined value.
        /// </summary>
        public static bool TryParseAndCheck<T>(string value, out T result) where T : struct, Enum
        {
            return Enum.TryParse(value, out result) && Enum.IsDefined(typeof(T), result);
        }

        /// <summary>
        /// Builds "Headline_Name". A member NotFound in an enum whose container attribute names
        /// "User" gives "User_NotFound". Format "F" writes flag combinations as comma-separated
        /// names.
        /// </summary>
        public static string GetErrorCode(this Enum errorCodeEnum)
        {
            var codeHeadline = GetHeadline(errorCodeEnum);
            var errorCode = errorCodeEnum.ToString("F");
            return $"{codeHeadline}_{errorCode}";
        }

        static readonly ConcurrentDictionary<Type, string> ErrorTypeCache = new ConcurrentDictionary<Type, string>();

        static readonly ConcurrentDictionary<MemberInfo, string> ErrorTypeMemberAttributeCache = new ConcurrentDictionary<MemberInfo, string>();

        static readonly ConcurrentDictionary<MemberInfo, ErrorCodeDescriptionAttribute> ErrorCodeAttributeCache = new ConcurrentDictionary<MemberInfo, ErrorCodeDescriptionAttribute>();

        private static string GetHeadline(Enum errorCodeEnum)
        {
            var type = errorCodeEnum.GetType();
            // A member-level ErrorCodesContainerAttribute wins. Without one, the type's attribute
            // or the type name is used.
            return TryGetAttributeHeadline(type, errorCodeEnum, out var headline) ? headline : GetTypeHeadline(type);
        }

        private static bool TryGetAttributeHeadline(Type type, Enum errorCodeEnum, out string headline)
        {
            headline = null;
            // A value with no member name prints as a number, so GetMember finds nothing, and the
            // caller falls back to the type headline.
            var memberInfos = type.GetMember(errorCodeEnum.ToString());
            if (memberInfos.Length == 0) return false;

            if (!ErrorTypeMemberAttributeCache.TryGetValue(memberInfos[0], out headline))
            {
                var attributes = memberInfos[0].GetCustomAttributes(typeof(ErrorCodesContainerAttribute), false);
                if (attributes.Any())
                {
                    var errorCodesContainerAttribute = (ErrorCodesContainerAttribute)(attributes.FirstOrDefault());
                    headline = errorCodesContainerAttribute != null ? errorCodesContainerAttribute.ErrorTypeName : type.Name;
                    // Only members that carry the attribute are cached, so members without it are
                    // reflected again on every call.
                    ErrorTypeMemberAttributeCache[memberInfos[0]] = headline;
                }
            }

            return !string.IsNullOrEmpty(headline);
        }

        private static string GetTypeHeadline(Type type)
        {
            // Every type is cached, including types without the attribute, which store their own
            // name.
            if (!ErrorTypeCache.TryGetValue(type, out var headline))
            {
                var attributes = (ErrorCodesContainerAttribute[])type.GetCustomAttributes(typeof(ErrorCodesContainerAttribute), false);
                headline = attributes.Length == 0 ? type.Name : attributes[0].ErrorTypeName;
                ErrorTypeCache[type] = headline;
            }

            return headline;
        }

        public static ErrorCodeDescriptionAttribute GetErrorDescriptionAttribute(this Enum genericEnum)
        {
            if (genericEnum == null)
            {
                return null;
            }

            var memberInfos = genericEnum.GetType().GetMember(genericEnum.ToString());

            if (memberInfos.Length > 0)
            {
                // As with headlines, only found attributes are cached, so a member without one is
                // looked up again on every call.
                if (ErrorCodeAttributeCache.TryGetValue(memberInfos[0], out var cachedErrorCodeDescriptionAttribute))
                {
                    return cachedErrorCodeDescriptionAttribute;
                }

                //Pull out the description value
                var attributes = memberInfos[0].GetCustomAttributes(typeof(ErrorCodeDescriptionAttribute), false);
                if (attributes.Any())
                {
                    var errorCodeAttribute = (ErrorCodeDescriptionAttribute)attributes.ElementAt(0);
                    ErrorCodeAttributeCache[memberInfos[0]] = errorCodeAttribute;
                    return errorCodeAttribute;
                }
            }

            return null;
        }

        /// <summary>Получить описание значений объекта Enum.</summary>
        /// <param name="genericEnum">Объект типа Enum.</param>
        /// <returns>Описание значений объекта типа Enum.</returns>
        public static string GetDescription(this Enum genericEnum)
        {
            // Not cached. A member without DescriptionAttribute, or a value with no member name,
            // returns ToString().
            var memberInfos = genericEnum.GetType().GetMember(genericEnum.ToString());
            if (memberInfos.Length == 0) return genericEnum.ToString();

            //Pull out the description value
            var attributes = memberInfos[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
            return !attributes.Any() ? genericEnum.ToString() : ((DescriptionAttribute)attributes.ElementAt(0)).Description;
        }

        public static Dictionary<int, string> ToDictionary<T>() where T : struct, Enum
        {
            return EnumUtils<T>.ToDictionary();
        }

        public static Dictionary<string, T> ToDictionaryByName<T>() where T : struct, Enum
        {
            return EnumUtils<T>.ToDictionaryByName();
        }

        /// <summary>
        /// Clears the given flags. For flagSet 7 (A|B|C) and B=2, the mask is 2, and 7 &amp; ~2 =
        /// 5, which is A|C. With no arguments, the mask is 0 and flagSet is returned unchanged.
        /// Both casts unbox to int, so TEnum must be int-based.
        /// </summary>
        public static TEnum Without<TEnum>(this TEnum flagSet, params TEnum[] flagsToReset)
            where TEnum : struct, Enum
        {
            var itemsSetMask = (int)(object)flagSet;
            var toResetMask = flagsToReset.Cast<int>().Aggregate(0, (acc, curr) => acc | curr);
            return (TEnum)(object)(itemsSetMask & ~toResetMask);
        }
    }
}
