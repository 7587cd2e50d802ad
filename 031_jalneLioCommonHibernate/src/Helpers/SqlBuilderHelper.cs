/*
 * Turns a FilterSet into a SQL condition with named parameters and binds the matching values to an
 * NHibernate IQuery. GetFiltersSqlString and AddParameters both name the parameter for list index
 * i as __<Name>_<i>, so they must see the same filters in the same order. FilterToSql rewrites an
 * element's Value for the LIKE-style operators by adding % wildcards, so values should be bound
 * after the SQL is built. AddFilterParameter picks the typed setter from the value's runtime type,
 * and a JArray becomes a typed list based on its first element.
 */
using System;
using System.Text;
using jalneLio.Service.Contracts.Common;
using NHibernate;
using Newtonsoft.Json.Linq;

namespace jalneLio.Common.Hibernate.Helpers
{
    public static class SqlBuilderHelper
    {
        /// <summary>
        /// Evaluated once when the class is first used, so the operator is fixed for the process;
        /// ILIKE makes PostgreSQL matching case-insensitive.
        /// </summary>
        private static readonly string LikeOperator = HibernateUtil.IsPostgres() ? "ILIKE" : "LIKE";

        /// <summary>
        /// Each non-empty condition goes in parentheses with a line break after it, joined by OR or
        /// AND. Two ANDed filters give (a = :__a_0) AND (b &gt; :__b_1). ORed filters are also
        /// wrapped as a whole, so the group can sit next to other ANDed SQL. An empty filter list
        /// yields an empty builder.
        /// </summary>
        public static StringBuilder GetFiltersSqlString(FilterSet filterSet)
        {
            var sb = new StringBuilder();

            bool isOred = filterSet.FiltersAreOred;
            string filterSeparator = isOred ? " OR " : " AND ";

            var filters = filterSet.Filters;
            for (int i = 0; i < filters.Count; i++)
            {
                FilterElement element = filters[i];

                string parameterName = GetParamName(element.Name, i);

                // Always passes a null field type and ignores usesParameter; AddParameter
                // separately skips null-valued elements. An empty condition is skipped.
                string condition = FilterToSql(element.Name, null, element, parameterName, out _);
                if (condition.Length == 0) continue;

                // The separator goes only between conditions, so skipped filters leave no stray
                // AND or OR.
                if (sb.Length > 0) sb.Append(filterSeparator);

                sb.Append("(").
                   Append(condition).
                   AppendLine(")");
            }

            // Only the OR case needs grouping, because ANDed conditions already combine correctly
            // with surrounding ANDs.
            if (sb.Length > 0 & isOred) sb.Insert(0, "(").Append(")");

            return sb;
        }

        /// <summary>
        /// Example: name "Status" at index 2 gives "__Status_2"; the index keeps two filters on the
        /// same field apart.
        /// </summary>
        public static string GetParamName(string name, int number)
        {
            return $"__{name}_{number}";
        }

        /// <summary>
        /// Binds every element by its list index, the same numbering GetFiltersSqlString uses;
        /// elements skipped there are passed here too and dropped by AddParameter.
        /// </summary>
        public static IQuery AddParameters(this IQuery query, FilterSet filterSet)
        {
            for (int i = 0; i < filterSet.Filters.Count; i++)
            {
                FilterElement element = filterSet.Filters[i];
                query.AddParameter(element, GetParamName(element.Name, i));
            }
            return query;
        }

        /// <summary>
        /// A null value binds nothing, which matches FilterToSql never leaving a parameter in the
        /// SQL for a null value.
        /// </summary>
        public static IQuery AddParameter(this IQuery query, FilterElement element, string parameterName)
        {
            if (element?.Name == null || element.Value == null)
            {
                return query;
            }
            return query.AddFilterParameter(parameterName, element.Value);
        }

        /// <summary>
        /// The first matching case wins. A DateTime is converted implicitly to DateTimeOffset,
        /// which uses the local offset unless its Kind is UTC. Any type not listed falls back to
        /// SetParameter.
        /// </summary>
        private static IQuery AddFilterParameter(this IQuery query, string parameterName, object value)
        {
            switch (value)
            {
                case DateTime valueAsDateTime:
                    return query.SetDateTimeOffset(parameterName, valueAsDateTime);
                case string valueAsString:
                    return query.SetLowerCaseIfNeeded(parameterName, valueAsString);
                case Guid valueAsGuid:
                    return query.SetGuid(parameterName, valueAsGuid);
                case double valueAsDouble:
                    return query.SetDouble(parameterName, valueAsDouble);
                case int valueAsInt:
                    return query.SetDouble(parameterName, valueAsInt);
                case bool valueAsBoolean:
                    return query.SetBoolean(parameterName, valueAsBoolean);
                // Arrays and JArrays become parameter lists, as IsContainedIn's IN (:name) needs.
                case Array valueAsArray:
                    return query.SetParameterList(parameterName, valueAsArray);
                case JArray valueAsJArray:
                    return SetParameterFromJArray(query, parameterName, valueAsJArray);
                default:
                    return query.SetParameter(parameterName, value);
            }
        }

        /// <summary>
        /// The element type comes from the first token only, and the rest are converted to that
        /// type. An empty JArray fails at the first-element lookup. Tokens other than integer,
        /// string or Guid throw ArgumentOutOfRangeException.
        /// </summary>
        private static IQuery SetParameterFromJArray(IQuery query, string parameterName, JArray jArray)
        {
            var type = jArray[0].Type;
            switch (type)
            {
                case JTokenType.Integer:
                    return query.SetParameterList(parameterName, jArray.ToObject<int[]>());
                case JTokenType.String:
                    return query.SetParameterList(parameterName, jArray.ToObject<string[]>());
                case JTokenType.Guid:
                    return query.SetParameterList(parameterName, jArray.ToObject<Guid[]>());
                default:
                    throw new ArgumentOutOfRangeException($"Unsupported value for parameter '{parameterName}': JArray of type '{type}'.");
            }
        }

        /// <summary>
        /// Builds one condition that writes the parameter as prefix plus name, for example
        /// ":__Name_0". usesParameter is false only for IsNull, IsSet and IsNotSet. A null element
        /// or an empty parameter name gives an empty string, and so does a null value for any
        /// operator that needs one. An unknown operator throws.
        /// </summary>
        public static string FilterToSql(string fieldName, Type fieldType, FilterElement filterElement, string parameterName, out bool usesParameter, string parameterPrefix = ":", string tableAlias = null)
        {
            usesParameter = true;
            if (filterElement == null || string.IsNullOrEmpty(parameterName)) return string.Empty;

            var filterOperator = filterElement.Operator;
            var value = filterElement.Value;
            if (value == null && filterOperator != FilterOperator.IsNull && filterOperator != FilterOperator.IsSet && filterOperator != FilterOperator.IsNotSet) return string.Empty;

            // The alias is joined with a dot unless it already ends in one, so "o" or "o." with
            // "Name" both give "o.Name".
            if (!string.IsNullOrEmpty(tableAlias))
                fieldName = tableAlias.EndsWith(".") ? tableAlias + fieldName : tableAlias + "." + fieldName;

            switch (filterOperator)
            {
                // The LIKE operators rewrite the element's Value in place, so Contains with "abc"
                // binds "%abc%". A second call on the same element would wrap it again, so build
                // each element once.
                case FilterOperator.Contains:
                {
                    filterElement.Value = "%" + value + "%";
                    return fieldName + " " + LikeOperator + " " + parameterPrefix + parameterName;
                }
                case FilterOperator.EndsWith:
                {
                    filterElement.Value = "%" + value;
                    return fieldName + " " + LikeOperator + " " + parameterPrefix + parameterName;
                }
                case FilterOperator.StartsWith:
                {
                    filterElement.Value = value+ "%";
                    return fieldName + " " + LikeOperator + " " + parameterPrefix + parameterName;
                }
                case FilterOperator.IsEqualTo:
                {
                    string eqFieldName = ApplyCaseInsensitivityToFieldName(fieldName, fieldType, filterElement.Value);
                    return eqFieldName + " = " + parameterPrefix + parameterName;
                }
                // NULL rows count as not equal, since a plain <> would drop them; only the column
                // in the <> test may be wrapped in LOWER.
                case FilterOperator.IsNotEqualTo:
                {
                    string notEqFieldName = ApplyCaseInsensitivityToFieldName(fieldName, fieldType, filterElement.Value);
                    return "(" + fieldName + " IS NULL OR " + notEqFieldName + " <> " + parameterPrefix + parameterName + ")";
                }
                case FilterOperator.IsLessThan:
                {
                    return fieldName + " < " + parameterPrefix + parameterName;
                }
                case FilterOperator.IsLessThanOrEqualTo:
                {
                    return fieldName + " <= " + parameterPrefix + parameterName;
                }
                case FilterOperator.IsGreaterThanOrEqualTo:
                {
                    return fieldName + " >= " + parameterPrefix + parameterName;
                }
                case FilterOperator.IsGreaterThan:
                {
                    return fieldName + " > " + parameterPrefix + parameterName;
                }
                case FilterOperator.IsContainedIn:
                {
                    return fieldName + " IN (" + parameterPrefix + parameterName + ")";
                }
                // Both sides are cast to date, so values on the same day match whatever their time
                // of day.
                case FilterOperator.DateIsEqual:
                {
                    return "CAST(" + fieldName + " as date) = CAST(" + parameterPrefix + parameterName + " as date)";
                }
                case FilterOperator.DateIsNotEqual:
                {
                    return "(" + fieldName + " IS NULL OR CAST(" + fieldName + " as date) != CAST(" + parameterPrefix + parameterName + " as date))";
                }
                case FilterOperator.DateIsGreaterThanOrEqualTo:
                {
                    // >=
                    return "CAST(" + fieldName + " as date) >= CAST(" + parameterPrefix + parameterName + " as date)";
                }
                case FilterOperator.DateIsLessThan:
                {
                    // <
                    return "CAST(" + fieldName + " as date) < CAST(" + parameterPrefix + parameterName + " as date)";
                }
                case FilterOperator.IsNull:
                {
                    usesParameter = false;
                    return fieldName + " IS NULL";
                }
                // Bitwise tests against a mask: NotZero matches rows that share any bit with it,
                // Zero matches rows that share none. For field 6 and mask 2 the AND gives 2, so
                // NotZero matches.
                case FilterOperator.BitwiseMultiplyNotZero:
                {
                    return "((" + fieldName + " & " + parameterPrefix + parameterName + ") != 0)";
                }
                case FilterOperator.BitwiseMultiplyZero:
                {
                    return "((" + fieldName + " & " + parameterPrefix + parameterName + ") = 0)";
                }
                case FilterOperator.IsSet:
                {
                    usesParameter = false;
                    return fieldName + $" IS NOT NULL";
                }
                case FilterOperator.IsNotSet:
                {
                    usesParameter = false;
                    return fieldName + $" IS NULL";
                }
                // The negated LIKE forms also match NULL or empty columns; without the COALESCE
                // test, a NULL column would make NOT LIKE unknown and drop the row.
                case FilterOperator.NotStartsWith:
                {
                    filterElement.Value = $"{value}%";
                    return $"(COALESCE({fieldName},'') = '' OR {fieldName} NOT {LikeOperator} {parameterPrefix}{parameterName})";
                }
                case FilterOperator.NotContains:
                {
                    filterElement.Value = $"%{value}%";
                    return $"(COALESCE({fieldName},'') = '' OR {fieldName} NOT {LikeOperator} {parameterPrefix}{parameterName})";
                }
                case FilterOperator.NotEndsWith:
                {
                    filterElement.Value = $"%{value}";
                    return $"(COALESCE({fieldName},'') = '' OR {fieldName} NOT {LikeOperator} {parameterPrefix}{parameterName})";
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(filterElement), filterOperator, null);
            }
        }

        /// <summary>
        /// Returns LOWER(field) only on PostgreSQL, for a non-null string value and a field type
        /// that is null or string; otherwise it returns the name unchanged. With fieldType null,
        /// value "Abc" gives LOWER(Name) and value 5 gives Name. GetFiltersSqlString always passes
        /// a null type, so there the value alone decides.
        /// </summary>
        private static string ApplyCaseInsensitivityToFieldName(string fieldName, Type fieldType, object fieldValue)
        {
            var isPostgres = HibernateUtil.IsPostgres();
            if (!isPostgres || fieldValue == null || fieldType != null && fieldType != typeof(string))
            {
                return fieldName;
            }
            var isString = fieldValue is string;
            if (!isString)
            {
                return fieldName;
            }
            return $"LOWER({fieldName})";
        }
    }
}
