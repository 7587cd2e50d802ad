/*
 * Extension methods that query a FilterSet and rewrite it in place. Lookup helpers find filters
 * and sorts by field name, and the GetAndRemove variants then replace the list with what remains.
 * TryConvertEnumFilters matches filter text against an enum-to-display-text dictionary through
 * GetStringComparisonFunction. It then swaps each text filter for an equality, inequality,
 * IsContainedIn or nested Or filter on the enum values. ApplyMapping renames filter, sort, group
 * and aggregate members through a map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;

namespace jalneLio.Service.Contracts.Common
{
	public static class FilterSetHelper
	{
		/// <summary>
		/// A null set has no filters; names match by exact, case-sensitive comparison.
		/// </summary>
		public static bool ContainsFilter(this FilterSet filterSet, params string[] names)
		{
			if (filterSet == null)
			{
				return false;
			}
			return filterSet.Filters.Any(x => names.Contains(x.Name));
		}

		public static bool TryGetFilters(this FilterSet filterSet, out List<FilterElement> filters, params string[] names)
		{
			// Both Try methods return false for a null set, where filters stays null, and for no
			// match, where filters is an empty list.
			filters = filterSet != null ? filterSet.Filters.Where(x => names.Contains(x.Name)).ToList() : null;
			return filters?.Count > 0;
		}

		public static bool TryGetFiltersWithOperator(this FilterSet filterSet, string name, FilterOperator @operator, out List<FilterElement> filters)
		{
			filters = filterSet != null ? filterSet.Filters.Where(x => x.Name == name && x.Operator == @operator).ToList() : null;
			return filters?.Count > 0;
		}

		public static bool ContainsFilterAndOnlyTheseOperators(
			this FilterSet filterSet,
			string name,
			IEnumerable<FilterOperator> operators)
		{
			if (filterSet == null)
			{
				return false;
			}
			// All over an empty sequence is true, so a non-null set with no filter on name returns
			// true; only a null set returns false.
			return filterSet.Filters.Where(x => x.Name == name).All(x => operators.Contains(x.Operator));
		}

		public static IList<FilterElement> GetFilters(
			this FilterSet filterSet,
			string name)
		{
			return filterSet?.Filters.Where(x => x.Name == name).ToList() ?? new List<FilterElement>();
		}

		public static IList<FilterElement> GetFilters(this FilterSet filterSet, params string[] names)
		{
			// Zero names give an empty list, and one name uses the string overload. Longer lists
			// go through a HashSet for constant-time lookups.
			if (names.Length == 0)
			{
				return new List<FilterElement>();
			}

			if (names.Length == 1)
			{
				return GetFilters(filterSet, names[0]);
			}

			var namesSet = new HashSet<string>(names);

			return GetFilters(filterSet, namesSet);
		}

		private static IList<FilterElement> GetFilters(this FilterSet filterSet, HashSet<string> names)
		{
			return filterSet?.Filters.Where(x => names.Contains(x.Name)).ToList() ?? new List<FilterElement>();
		}

		public static IList<FilterElement> GetAndRemoveFilters(this FilterSet filterSet, string name)
		{
			var filters = filterSet.GetFilters(name);
			if (filters.Count == 0)
			{
				return filters;
			}
			// Filters is rebuilt as a new List rather than changed in place, which also works when
			// it holds an array. With no match, or a null set, the early return leaves Filters
			// untouched.
			filterSet.Filters = filterSet.Filters.Where(x => x.Name != name).ToList();
			return filters;
		}

		public static IList<FilterElement> GetAndRemoveFilters(this FilterSet filterSet, params string[] names)
		{
			if (names.Length == 0)
			{
				return new List<FilterElement>();
			}

			if (names.Length == 1)
			{
				return filterSet.GetAndRemoveFilters(names[0]);
			}

			var namesSet = new HashSet<string>(names);

			return filterSet.GetAndRemoveFilters(namesSet);
		}

		public static IList<FilterElement> GetAndRemoveFilters(this FilterSet filterSet, HashSet<string> namesSet)
		{
			var filters = filterSet.GetFilters(namesSet);
			if (filters.Count == 0)
			{
				return filters;
			}
			filterSet.Filters = filterSet.Filters.Where(x => !namesSet.Contains(x.Name)).ToList();
			return filters;
		}

		public static SortElement GetSorting(
			this FilterSet filterSet,
			string name)
		{
			if (filterSet == null)
			{
				return null;
			}
			// SingleOrDefault throws InvalidOperationException if two sorts share the member name.
			return filterSet.Sortings.SingleOrDefault(x => x.Member == name);
		}

		public static SortElement GetAndRemoveSorting(
			this FilterSet filterSet,
			string name)
		{
			var sorting = filterSet.GetSorting(name);
			// Sortings is replaced by a new List even when no sort matched.
			filterSet.Sortings = filterSet.Sortings.Where(x => x != sorting).ToList();
			return sorting;
		}

		public static Func<string, bool> GetStringComparisonFunction(this FilterElement filter)
		{
			// Presence operators ignore the value and use an empty string. Any other operator
			// needs a non-null Value, else ArgumentNullException. The value is compared as
			// Value.ToString(), so a deserialized number 5 compares as "5".
			var value = filter.Operator == FilterOperator.IsNull || filter.Operator == FilterOperator.IsSet || filter.Operator == FilterOperator.IsNotSet
				? string.Empty
				: (filter.Value?.ToString() ?? throw new ArgumentNullException(nameof(filter.Value)));

			// All comparisons are invariant-culture and case-insensitive; e.g. StartsWith "act"
			// matches "Active". An operator not listed, such as IsContainedIn, reaches the default
			// branch and throws.
			switch (filter.Operator)
			{
				case FilterOperator.IsEqualTo:
					return x => x.Equals(value, StringComparison.InvariantCultureIgnoreCase);
				case FilterOperator.IsNotEqualTo:
					return x => !x.Equals(value, StringComparison.InvariantCultureIgnoreCase);
				case FilterOperator.StartsWith:
					return x => x.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
				case FilterOperator.EndsWith:
					return x => x.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
				case FilterOperator.Contains:
					return x => x.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) != -1;
				case FilterOperator.IsNull:
				case FilterOperator.IsSet:
				case FilterOperator.IsNotSet:
					// Presence operators accept every string, so every dictionary entry matches
					// them.
					return x => true;
				case FilterOperator.NotStartsWith:
					return x => !x.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
				case FilterOperator.NotContains:
					return x => x.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) == -1;
				case FilterOperator.NotEndsWith:
					return x => !x.EndsWith(value, StringComparison.InvariantCultureIgnoreCase);
				default:
					throw new ArgumentOutOfRangeException(
						$"Operation '{filter.Operator}' is not valid for member '{filter.Name}'.");
			}
		}

		public static string GetAggregateResultReportColumnName(string aggregateMemberName, string function, string groupName)
		{
			// E.g. ("Amount", "Sum", "Region") gives "Aggregate__Amount__Sum__Region".
			return $"Aggregate__{aggregateMemberName}__{function}__{groupName}";
		}

		/// <summary>
		/// Конвертирует фильтры перечислений полученных из ReST с Enum.
		/// ValueA, ValueB =>
		///		IsIn(ValueA, ValueB)
		/// </summary>
		public static bool TryConvertEnumFilters<T>(this FilterSet filterSet, string propertyName, Func<FilterElement, IEnumerable<T>> getEnumValues, EnumConvertType convertType = EnumConvertType.IntegerValue, bool replaceInOperatorWithSetOfEquals = false)
			where T : struct, Enum
		{
			if (filterSet == null || string.IsNullOrEmpty(propertyName))
			{
				// Nothing to convert counts as success.
				return true;
			}
			var filters = filterSet.GetFilters(propertyName);
			if (!filters.Any())
			{
				// Нет фильтра по свойству - конвертация не требуется.
				return true;
			}
			// Under Or, a filter that matches no enum value is left as it is. Under And it makes
			// the set unsatisfiable, so the method returns false at once and keeps filters already
			// replaced.
			var filterAreOred = filterSet.FiltersAreOred;
			// filters is a separate list from GetFilters, so removing and adding to
			// filterSet.Filters inside this loop does not disturb the enumeration.
			foreach (var filter in filters)
			{
				var enumValues = getEnumValues.Invoke(filter).ToList();
				if (!enumValues.Any())
				{
					// В фильтре не перечислены значения перечисления.
					if (filterAreOred)
					{
						continue;
					}
					return false;
				}

				// Presence operators stay unchanged. Any other filter is removed, and its
				// replacement goes to the end of Filters.
				if (!(filter.Operator == FilterOperator.IsNull || filter.Operator == FilterOperator.IsSet || filter.Operator == FilterOperator.IsNotSet))
				{
					// В фильтре перечислены значения перечисления.
					// Его необходимо заменить.
					RemoveFilter(filterSet, filter);

					var newFilter = enumValues.Count == 1
							? CreateSingleValueEnumFilter(propertyName, convertType, FilterOperator.IsEqualTo, enumValues[0])
							: CreateEnumFilterByValues(propertyName, convertType, replaceInOperatorWithSetOfEquals, enumValues);

					AddFilter(filterSet, newFilter);
				}
			}

			return true;
		}

		private static FilterElement CreateEnumFilterByValues<T>(string propertyName, EnumConvertType convertType, bool replaceInOperatorWithSetOfEquals, List<T> enumValues)
			where T : struct, Enum
		{
			// If enumValues has as many items as EnumUtils<T>.GetValues() returns, the result is
			// IsSet with no value. One fewer gives IsNotEqualTo the single missing value.
			// Otherwise the result is IsContainedIn an array or, with
			// replaceInOperatorWithSetOfEquals, a nested Or set of equalities.
			if (EnumUtils<T>.GetValues().Count == enumValues.Count)
			{
				return FilterElement.Create<T?>(propertyName, FilterOperator.IsSet, null);
			}
			if (TryGetNotEqualsValue(enumValues, out T valueToFilter))
			{
				return CreateSingleValueEnumFilter(propertyName, convertType, FilterOperator.IsNotEqualTo, valueToFilter);
			}
			if (!replaceInOperatorWithSetOfEquals)
			{
				return CreateIsContainedInEnumFilter(propertyName, convertType, enumValues);
			}
			return CreateEnumFilterSubset(propertyName, convertType, enumValues);
		}

		private static FilterElement CreateSingleValueEnumFilter<T>(string propertyName, EnumConvertType convertType, FilterOperator @operator, T value)
			where T : struct, Enum
		{
			FilterElement result;
			switch (convertType)
			{
				case EnumConvertType.StringValue:
					// StringValue sends the member name, e.g. "Active"; IntegerValue sends its
					// number through Convert.ToInt32.
					result = FilterElement.Create(propertyName, @operator, Enum.GetName(typeof(T), value));
					break;
				case EnumConvertType.IntegerValue:
					result = FilterElement.Create<int>(propertyName, @operator, Convert.ToInt32(value));
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(convertType), convertType, null);
			}
			return result;
		}

		private static FilterElement CreateEnumFilterSubset<T>(string propertyName, EnumConvertType convertType, List<T> values)
			where T : struct, Enum
		{
			// One IsEqualTo per value, ORed together; e.g. values A and C give two equality
			// filters on the same property.
			var subFilterSet = new FilterSet
			{
				ConcatType = FilterSet.ConcatenationType.Or,
			};
			switch (convertType)
			{
				case EnumConvertType.StringValue:
					subFilterSet.Filters = values.Select(s => new FilterElement(propertyName, FilterOperator.IsEqualTo, Enum.GetName(typeof(T), s))).ToList();
					break;
				case EnumConvertType.IntegerValue:
					subFilterSet.Filters = values.Select(s => new FilterElement(propertyName, FilterOperator.IsEqualTo, Convert.ToInt32(s))).ToList();
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(convertType), convertType, null);
			}

			// The outer IsSet filter carries the Or set in SubFiltersSet, which is not serialized.
			return new FilterElement(propertyName, FilterOperator.IsSet, null) { SubFiltersSet = subFilterSet };
		}

		private static FilterElement CreateIsContainedInEnumFilter<T>(string propertyName, EnumConvertType convertType, List<T> values)
			where T : struct, Enum
		{
			FilterElement result;
			switch (convertType)
			{
				case EnumConvertType.StringValue:
					result = FilterElement.Create(propertyName, FilterOperator.IsContainedIn, values.Select(s => Enum.GetName(typeof(T), s)).ToArray());
					break;
				case EnumConvertType.IntegerValue:
					result = FilterElement.Create<int[]>(propertyName, FilterOperator.IsContainedIn, values.Select(s => Convert.ToInt32(s)).ToArray());
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(convertType), convertType, null);
			}
			return result;
		}

		private static bool TryGetNotEqualsValue<T>(List<T> enumValues, out T value)
			where T : struct, Enum
		{
			value = default;
			var allValues = EnumUtils<T>.GetValues();
			// Only exactly one missing value qualifies; the loop returns the first value from
			// GetValues that enumValues lacks.
			if (allValues.Count - enumValues.Count != 1)
			{
				return false;
			}

			foreach (var enumValue in allValues)
			{
				if (!enumValues.Contains(enumValue))
				{
					value = enumValue;
					return true;
				}
			}
			return false;
		}

		public static bool TryConvertEnumFilters<T>(this FilterSet filterSet, string propertyName, IReadOnlyDictionary<T, string> enumDictionary, EnumConvertType convertType = EnumConvertType.IntegerValue, bool replaceInOperatorWithSetOfEquals = false)
			where T : struct, Enum
		{
			// Dictionary overload: the values are the enum keys whose display text passes the
			// filter's string comparison.
			return filterSet.TryConvertEnumFilters(
					propertyName,
					filter => filter.GetEnumValues(enumDictionary),
					convertType,
					replaceInOperatorWithSetOfEquals);
		}

		/// <summary>
		/// Collects matched values into filteredValues and leaves the set unchanged. True with an
		/// empty list means no restriction; false means an And filter matched nothing. Values from
		/// all filters are appended, so duplicates can occur.
		/// </summary>
		public static bool TryGetFilteredEnumValues<T>(this FilterSet filterSet, string propertyName, IReadOnlyDictionary<T, string> enumDictionary, out List<T> filteredValues)
		{
			filteredValues = new List<T>();
			if (filterSet == null || string.IsNullOrEmpty(propertyName))
			{
				return true;
			}

			var filters = filterSet.GetFilters(propertyName);
			if (!filters.Any())
			{
				return true;
			}

			var filterAreOred = filterSet.FiltersAreOred;
			foreach (var filter in filters)
			{
				var values = filter.GetEnumValues(enumDictionary).ToList();
				if (!values.Any())
				{
					if (filterAreOred)
					{
						continue;
					}
					return false;
				}
				filteredValues.AddRange(values);
			}

			return true;
		}

		public static IEnumerable<T> GetEnumValues<T>(this FilterElement filter, IReadOnlyDictionary<T, string> enumDictionary)
		{
			// Keys are returned once each; e.g. {A:"Active", B:"Archived", C:"Closed"} with
			// StartsWith "a" yields A and B.
			return enumDictionary.Where(x => filter.GetStringComparisonFunction().Invoke(x.Value)).Select(s => s.Key).Distinct();
		}

		/// <summary>
		/// Renames in place and returns the same instance. A name missing from the map throws
		/// KeyNotFoundException partway, with earlier elements already renamed. Setting
		/// FilterElement.Name reruns its pattern check, so a mapped name with non-word characters
		/// throws ArgumentException.
		/// </summary>
		public static FilterSet ApplyMapping(this FilterSet filterSet, IDictionary<string, string> map)
		{
			if (filterSet == null)
			{
				return null;
			}
			foreach (var filterElement in filterSet.Filters)
			{
				if (!map.TryGetValue(filterElement.Name, out string value))
				{
					throw new KeyNotFoundException("Filter mapping not found by key " + filterElement.Name + ".");
				}
				filterElement.Name = value;
			}
			foreach (var sortElement in filterSet.Sortings)
			{
				if (!map.TryGetValue(sortElement.Member, out string value))
				{
					throw new KeyNotFoundException("Sort mapping not found by key " + sortElement.Member + ".");
				}
				sortElement.Member = value;
			}
			if (filterSet.Groups != null)
			{
				foreach (var groupElement in filterSet.Groups)
				{
					var member = groupElement.Member;
					// UiMember takes the pre-mapping name first, so UiMemberName still shows the
					// caller's name after Member is mapped; e.g. "region" mapped to "r_region"
					// keeps UiMember "region".
					if (string.IsNullOrEmpty(groupElement.UiMember))
					{
						groupElement.UiMember = member;
					}
					if (!map.TryGetValue(member, out string value))
					{
						throw new KeyNotFoundException("Group mapping not found by key " + member + ".");
					}
					groupElement.Member = value;
				}
			}
			if (filterSet.Aggregates != null)
			{
				foreach (var aggregateElement in filterSet.Aggregates)
				{
					var member = aggregateElement.Member;
					if (string.IsNullOrEmpty(aggregateElement.UiMember))
					{
						aggregateElement.UiMember = member;
					}
					if (!map.TryGetValue(member, out string value))
					{
						throw new KeyNotFoundException("Aggregate mapping not found by key " + member + ".");
					}
					aggregateElement.Member = value;
				}
			}
			return filterSet;
		}

		public static void AddFilter(this FilterSet filterSet, FilterElement filter)
		{
			// An array implements IList, but Add on it throws NotSupportedException, so it is
			// copied to a List first.
			if (filterSet.Filters is FilterElement[])
			{
				filterSet.Filters = filterSet.Filters.ToList();
			}
			filterSet.Filters.Add(filter);
		}

		public static void RemoveFilter(this FilterSet filterSet, FilterElement filter)
		{
			// Remove is also unsupported on an array, so the list is rebuilt without every
			// reference to this instance. A List drops only the first occurrence.
			if (filterSet.Filters is FilterElement[])
			{
				filterSet.Filters = filterSet.Filters.Where(x => x != filter).ToList();
				return;
			}
			filterSet.Filters.Remove(filter);
		}

		public enum EnumConvertType
		{
			StringValue, IntegerValue,
		}
	}
}
