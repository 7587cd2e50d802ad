/*
 * Turns a FilterSet into an SQL condition fragment with named parameters, then binds the filter
 * values to an IQuery. GetFiltersSqlString calls FilterToSql for each filter, and FilterToSql can
 * rewrite a filter's Value by adding LIKE wildcards. It therefore has to run before AddParameters
 * binds the same FilterSet. Both steps build parameter names with GetParamName from the filter's
 * list position, so the placeholders and the bindings match.
 */
using System;
using System.Collections;
using System.Text;
using jalneLio.Service.Contracts.Common;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.Helpers
{
	public static class SqlBuilderHelper
	{
		public static StringBuilder GetFiltersSqlString(FilterSet filterSet)
		{
			StringBuilder stringBuilder = new StringBuilder();
			bool filtersAreOred = filterSet.FiltersAreOred;
			// For OR sets, the whole fragment is wrapped in outer parentheses below, so the OR
			// group stays one term when it is AND-ed with other conditions.
			string separator = (filtersAreOred ? " OR " : " AND ");
			for (int i = 0; i < filterSet.Filters.Count; i++)
			{
				FilterElement filterElement = filterSet.Filters[i];
				// The list index is used, not the count of emitted conditions, so AddParameters
				// produces the same names; e.g. a filter named Status at index 2 becomes
				// __Status_2.
				string paramName = GetParamName(filterElement.Name, i);
				string condition = FilterToSql(filterElement.Name, ref filterElement, paramName);
				if (condition.Length == 0)
				{
					continue;
				}
				// Skipped filters add nothing, so no separator is left dangling.
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(separator);
				}
				stringBuilder.Append("(").Append(condition)
					.AppendLine(")");
			}
			// Example: two ORed conditions a and b become ((a)\n OR (b)\n).
			if (stringBuilder.Length > 0 && filtersAreOred)
			{
				stringBuilder.Insert(0, "(").Append(")");
			}
			return stringBuilder;
		}

		public static string GetParamName(string name, int number)
		{
			return $"__{name}_{number}";
		}

		public static IQuery AddParameters(this IQuery query, FilterSet filterSet)
		{
			for (int i = 0; i < filterSet.Filters.Count; i++)
			{
				FilterElement element = filterSet.Filters[i];
				query.AddParameter(element, GetParamName(element.Name, i));
			}
			return query;
		}

		public static IQuery AddParameter(this IQuery query, FilterElement element, string parameterName)
		{
			// Filters with no name or a null Value bind nothing. This matches FilterToSql, which
			// emits no placeholder for a null value; IsNull writes IS NULL with no parameter.
			if (element?.Name == null || element.Value == null)
			{
				return query;
			}
			return query.AddParameter(parameterName, element.Value);
		}

		public static IQuery AddParameter(this IQuery query, string parameterName, object value)
		{
			// The type checks choose a typed setter. DateTime goes through SetDateTimeOffset, and
			// an array is bound as a list for the IN (:name) form of EqualOrIn. Any other type
			// falls back to SetParameter.
			if (value is DateTime)
			{
				return query.SetDateTimeOffset(parameterName, (DateTime)value);
			}
			if (value is string)
			{
				return query.SetString(parameterName, value.ToString());
			}
			if (value is Guid)
			{
				return query.SetParameter(parameterName, value, NHibernateUtil.Guid);
			}
			if (value is double)
			{
				return query.SetParameter(parameterName, value, NHibernateUtil.Double);
			}
			if (value is Array)
			{
				return query.SetParameterList(parameterName, (IEnumerable)value);
			}
			return query.SetParameter(parameterName, value);
		}

		/// <summary>
		/// fieldName goes into the SQL text as it is, while the value reaches the database only
		/// through the named parameter.
		/// </summary>
		public static string FilterToSql(string fieldName, ref FilterElement filterElement, string parameterName)
		{
			if (filterElement == null || string.IsNullOrEmpty(parameterName))
			{
				return string.Empty;
			}
			FilterOperator filterOperator = filterElement.Operator;
			object value = filterElement.Value;
			// An empty condition is skipped by GetFiltersSqlString.
			if (value == null && filterOperator != FilterOperator.IsNull)
			{
				return string.Empty;
			}
			switch (filterOperator)
			{
			// The three LIKE cases overwrite the filter's Value with % wildcards; e.g. Contains
			// with "abc" becomes "%abc%". Each further call wraps the value again.
			case FilterOperator.Contains:
				filterElement.Value = "%" + value + "%";
				return fieldName + " LIKE :" + parameterName;
			case FilterOperator.EndsWith:
				filterElement.Value = "%" + value;
				return fieldName + " LIKE :" + parameterName;
			case FilterOperator.StartsWith:
				filterElement.Value = value + "%";
				return fieldName + " LIKE :" + parameterName;
			case FilterOperator.Equal:
				return fieldName + " = :" + parameterName;
			case FilterOperator.NotEqual:
				// NotEqual also returns rows where the field is NULL, which a plain <> would drop
				// under SQL three-valued logic.
				return "(" + fieldName + " IS NULL OR " + fieldName + " <> :" + parameterName + ")";
			case FilterOperator.LessThan:
				return fieldName + " < :" + parameterName;
			case FilterOperator.LessThanOrEqual:
				return fieldName + " <= :" + parameterName;
			case FilterOperator.MoreThanOrEqual:
				return fieldName + " >= :" + parameterName;
			case FilterOperator.MoreThan:
				return fieldName + " > :" + parameterName;
			case FilterOperator.EqualOrIn:
				return fieldName + " IN (:" + parameterName + ")";
			case FilterOperator.DateEqual:
				// The date cases compare only the date part, by casting both sides to date.
				return "CAST(" + fieldName + " as date) = CAST(:" + parameterName + " as date)";
			case FilterOperator.DateNotEqual:
				return "(" + fieldName + " IS NULL OR CAST(" + fieldName + " as date) != CAST(:" + parameterName + " as date))";
			case FilterOperator.DateMoreThanOrEqual:
				return "CAST(" + fieldName + " as date) >= CAST(:" + parameterName + " as date)";
			case FilterOperator.DateLessThan:
				return "CAST(" + fieldName + " as date) < CAST(:" + parameterName + " as date)";
			case FilterOperator.IsNull:
				return fieldName + " IS NULL";
			default:
				// Any operator without a case here throws.
				throw new ArgumentOutOfRangeException("filterElement", filterOperator, null);
			}
		}
	}
}
