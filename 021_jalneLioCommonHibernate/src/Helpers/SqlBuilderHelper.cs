/*
 * Turns a FilterSet into a parameterized SQL condition and binds its values to an NHibernate
 * IQuery. GetFiltersSqlString must run before AddParameters, because FilterToSql rewrites Value in
 * place for LIKE-style operators by adding "%" wildcards, and the binding then reads the rewritten
 * values. Both loops build placeholder names with GetParamName from the same name and index, so
 * the names match. On PostgreSQL, LIKE becomes ILIKE and string equality compares LOWER(field).
 */
using System;
using System.Text;
using jalneLio.Service.Contracts.Common;
using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
    public static class SqlBuilderHelper
    {
        public static StringBuilder GetFiltersSqlString(FilterSet filterSet)
        {
            var filterStrings = new StringBuilder();

            bool filtersAreOred = filterSet.FiltersAreOred;
            string separator = filtersAreOred ? " OR " : " AND ";

            for (var i = 0; i < filterSet.Filters.Count; ++i)
            {
                var element = filterSet.Filters[i];
                // The field name is spliced into the SQL text, so any name with other characters
                // throws. Null names skip the check.
                element.Name?.ValidateName();
                // For example, the name "Code" at index 2 gives the placeholder "__Code_2".
                var paramName = GetParamName(element.Name, i);
                var sql = FilterToSql(element.Name, element, paramName, out _);
                if (sql.Length == 0)
                {
                    continue;
                }
                if (filterStrings.Length > 0)
                {
                    filterStrings.Append(separator);
                }
                // Two AND filters produce "(A = :__A_0)" and a line break, then " AND (B >
                // :__B_1)" and a line break.
                filterStrings.Append("(").Append(sql).AppendLine(")");
            }
            // The non-short-circuit & evaluates both sides. Wrapping OR-ed clauses in outer
            // parentheses keeps them grouped when the caller joins them with other conditions.
            if (filterStrings.Length > 0 & filtersAreOred)
            {
                filterStrings.Insert(0, "(").Append(")");
            }
            return filterStrings;
        }

        public static string GetParamName(string name, int number)
        {
            return $"__{name}_{number}";
        }

        public static IQuery AddParameters(this IQuery query, FilterSet filterSet)
        {
            // Every filter is visited, including those that gave no SQL; AddParameter skips
            // elements with a null name or value.
            for (var i = 0; i < filterSet.Filters.Count; ++i)
            {
                var element = filterSet.Filters[i];
                query.AddParameter(element, GetParamName(element.Name, i));
            }
            return query;
        }

        public static IQuery AddParameter(this IQuery query, FilterElement element, string parameterName)
        {
            // A null element, name or value binds nothing, which matches FilterToSql emitting no
            // clause for a null value.
            if ((element?.Name == null) || (element.Value == null))
            {
                return query;
            }

            return query.AddFilterParameter(parameterName, element.Value);
        }

        private static IQuery AddFilterParameter(this IQuery query, string parameterName, object value)
        {
            switch (value)
            {
                case DateTime dateTimeValue:
                    // The DateTime converts implicitly to DateTimeOffset, using the local offset
                    // unless its Kind is Utc.
                    return query.SetDateTimeOffset(parameterName, dateTimeValue);
                case string strValue:
                    return query.SetLowerCaseIfNeeded(parameterName, strValue);
                case Guid guidValue:
                    return query.SetGuid(parameterName, guidValue);
                case double doubleValue:
                    return query.SetDouble(parameterName, doubleValue);
                case bool boolValue:
                    return query.SetBoolean(parameterName, boolValue);
                case Array arrayValue:
                    // Arrays are bound as a list to fill the IN (...) of EqualsInList.
                    return query.SetParameterList(parameterName, arrayValue);
                default:
                    return query.SetParameter(parameterName, value);
            }
        }

        /// <summary>
        /// This is evaluated once when the type initializes, so the database kind must already be
        /// settled by the first use.
        /// </summary>
        static readonly string likeOperator = HibernateUtil.IsPostgres() ? "ILIKE" : "LIKE";

        public static string FilterToSql(string fieldName, FilterElement filterElement, string parameterName, out bool usesParameter)
        {
            usesParameter = true;
            // An empty result means "no clause", and GetFiltersSqlString skips it.
            if (filterElement == null || string.IsNullOrEmpty(parameterName))
            {
                return string.Empty;
            }
            var filterOperator = filterElement.Operator;
            var value = filterElement.Value;
            // A null value gives no clause except for operators that test for null; the caller
            // skips the empty result.
            if (value == null && filterOperator != FilterOperator.IsNull && filterOperator != FilterOperator.IsNotNull && filterOperator != FilterOperator.Empty)
            {
                return string.Empty;
            }

            switch (filterOperator)
            {
                case FilterOperator.Contains:
                    // This mutates the caller's element, so converting the same element twice
                    // would wrap it twice: "abc" becomes "%abc%" and then "%%abc%%".
                    filterElement.Value = "%" + value + "%";
                    return $"{fieldName} {likeOperator} :{parameterName}";

                case FilterOperator.Ends:
                    filterElement.Value = "%" + value;
                    return $"{fieldName} {likeOperator} :{parameterName}";

                case FilterOperator.Begins:
                    filterElement.Value = value + "%";
                    return $"{fieldName} {likeOperator} :{parameterName}";

                case FilterOperator.Equals:
                    // On PostgreSQL with a string value, the clause becomes "LOWER(Name) =
                    // :__Name_0".
                    var eqFieldName = ApplyCaseInsensitivityToFieldName(fieldName, filterElement.Value);
                    return eqFieldName + " = :" + parameterName;

                case FilterOperator.NotEqual:
                    var notEqFieldName = ApplyCaseInsensitivityToFieldName(fieldName, filterElement.Value);
                    // The IS NULL branch keeps null rows, which "<>" alone would exclude because
                    // NULL compares as unknown.
                    return "(" + fieldName + " IS NULL OR " + notEqFieldName + " <> :" + parameterName + ")";

                case FilterOperator.Less:
                    return $"{fieldName} < :{parameterName}";

                case FilterOperator.LessThanOrEqual:
                    return $"{fieldName} <= :{parameterName}";

                case FilterOperator.GreaterThanOrEqual:
                    return $"{fieldName} >= :{parameterName}";

                case FilterOperator.Greater:
                    return $"{fieldName} > :{parameterName}";

                case FilterOperator.EqualsInList:
                    return $"{fieldName} IN (:{parameterName})";

                case FilterOperator.EqualsDate:
                    // Both sides are cast to date, so the time of day is ignored.
                    return $"CAST({fieldName} as date) = CAST(:{parameterName} as date)";

                case FilterOperator.NotEqualDate:
                    return "(" + fieldName + " IS NULL OR " + "CAST(" + fieldName + " as date) != CAST(:" + parameterName + " as date))";

                case FilterOperator.GreaterEqualDate:
                    return "CAST(" + fieldName + " as date) >= CAST(:" + parameterName + " as date)";

                case FilterOperator.LessDate:
                    return "CAST(" + fieldName + " as date) < CAST(:" + parameterName + " as date)";

                case FilterOperator.IsNull:
                    usesParameter = false;
                    return $"{fieldName} IS NULL";

                case FilterOperator.BitMaskIsSet:
                    // A row matches when any bit of the parameter is set in the field.
                    return $"(({fieldName} & :" + parameterName + ") != 0)";

                case FilterOperator.BitMaskIsNotSet:
                    return $"(({fieldName} & :" + parameterName + ") = 0)";

                case FilterOperator.IsNotNull:
                    usesParameter = false;
                    return $"{fieldName} IS NOT NULL";

                case FilterOperator.Empty:
                    usesParameter = false;
                    // Empty produces the same SQL as IsNull.
                    return $"{fieldName} IS NULL";

                case FilterOperator.NotBeginsWith:
                    filterElement.Value = $"{value}%";
                    // The NOT LIKE forms also keep null rows through the IS NULL branch.
                    return "(" + fieldName + " IS NULL OR " + fieldName + " NOT " + likeOperator + " :" + parameterName + ")";

                case FilterOperator.NotContains:
                    filterElement.Value = $"%{value}%";
                    return "(" + fieldName + " IS NULL OR " + fieldName + " NOT " + likeOperator + " :" + parameterName + ")";

                case FilterOperator.NotEndsWith:
                    filterElement.Value = $"%{value}";
                    return "(" + fieldName + " IS NULL OR " + fieldName + " NOT " + likeOperator + " :" + parameterName + ")";

                default:
                    // Unknown operators throw rather than giving an empty clause.
                    throw new ArgumentOutOfRangeException(nameof(filterElement), filterOperator, null);
            }
        }

        /// <summary>
        /// Wraps the field in LOWER only on PostgreSQL and only when the value is a string;
        /// otherwise the name comes back unchanged.
        /// </summary>
        private static string ApplyCaseInsensitivityToFieldName(string fieldName, object fieldValue)
        {
            if (!HibernateUtil.IsPostgres()) return fieldName;
            if (fieldValue == null) return fieldName;
            if (!(fieldValue is string)) return fieldName;

            return "LOWER(" + fieldName + ")";
        }
    }
}
