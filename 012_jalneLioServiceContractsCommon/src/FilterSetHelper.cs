/*
 * Extension helpers that look up, remove, add and rewrite the filters and sortings of a FilterSet.
 * GetStringComparisonFunction turns one text filter into a string predicate, and GetEnumValues
 * applies it to a dictionary of enum labels. TryConvertEnumFilters uses the matched keys to
 * replace the filters, while TryGetFilteredEnumValues only collects them. ApplyMapping renames
 * members in place, and AddFilter and RemoveFilter let the other helpers edit Filters even when it
 * holds an array.
 */
namespace jalneLio.Service.Contracts.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class FilterSetHelper
    {
        /// <summary>
        /// Picks how a matched enum value is written: StringValue as its member name, IntegerValue
        /// as its Int32 value.
        /// </summary>
        public enum EnumConvertType
        {
            StringValue,
            IntegerValue
        }

        /// <summary>
        /// False for a null set; otherwise true when any filter name equals one of names, so an
        /// empty names array gives false.
        /// </summary>
        public static bool ContainsFilter(this FilterSet filterSet, params string[] names)
        {
            if (filterSet == null)
            {
                return false;
            }

            return filterSet.Filters.Any(x => names.Contains(x.Name));
        }

        /// <summary>
        /// Also true when no filter has the name, since All over an empty sequence is true; false
        /// only for a null set or when a filter with the name uses an operator not in operators.
        /// </summary>
        public static bool ContainsFilterAndOnlyTheseOperators(this FilterSet filterSet, string name, IEnumerable<FilterOperator> operators)
        {
            if (filterSet == null)
            {
                return false;
            }

            return filterSet.Filters.Where(x => x.Name == name).All(x => operators.Contains(x.Operator));
        }

        /// <summary>
        /// Returns a new list, empty for a null set, so callers may change Filters while iterating
        /// the result.
        /// </summary>
        public static IList<FilterElement> GetFilters(this FilterSet filterSet, string name)
        {
            return filterSet?.Filters.Where(x => x.Name == name).ToList() ?? new List<FilterElement>();
        }

        /// <summary>
        /// Filters becomes a new list without the found elements, matched by reference because
        /// FilterElement does not override Equals.
        /// </summary>
        public static IList<FilterElement> GetAndRemoveFilters(this FilterSet filterSet, string name)
        {
            var filters = filterSet.GetFilters(name);
            filterSet.Filters = filterSet.Filters.Where(x => !filters.Contains(x)).ToList();
            return filters;
        }

        /// <summary>
        /// Null for a null set or no match; SingleOrDefault throws InvalidOperationException when
        /// two sortings share the member.
        /// </summary>
        public static SortElement GetSorting(this FilterSet filterSet, string name)
        {
            return filterSet?.Sortings.SingleOrDefault(x => x.Member == name);
        }

        /// <summary>
        /// With no match, sorting is null, the Where keeps every element, and Sortings is still
        /// replaced by a new list.
        /// </summary>
        public static SortElement GetAndRemoveSorting(this FilterSet filterSet, string name)
        {
            var sorting = filterSet.GetSorting(name);
            filterSet.Sortings = filterSet.Sortings.Where(x => x != sorting).ToList();
            return sorting;
        }

        /// <summary>
        /// Value is read only for operators other than IsSet and IsNotSet, so it may be null for
        /// those two. Matching is culture-invariant and case-insensitive, so IsEqualTo "male"
        /// accepts "Male". Any other operator, such as IsLessThan or IsContainedIn, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Func<string, bool> GetStringComparisonFunction(this FilterElement filter)
        {
            string filterValue = filter.Operator == FilterOperator.IsSet || filter.Operator == FilterOperator.IsNotSet
                                     ? string.Empty
                                     : filter.Value.ToString();

            switch (filter.Operator)
            {
                case FilterOperator.IsEqualTo:
                    return x => x.Equals(filterValue, StringComparison.InvariantCultureIgnoreCase);
                case FilterOperator.IsNotEqualTo:
                    return x => !x.Equals(filterValue, StringComparison.InvariantCultureIgnoreCase);
                case FilterOperator.StartsWith:
                    return x => x.StartsWith(filterValue, StringComparison.InvariantCultureIgnoreCase);
                case FilterOperator.EndsWith:
                    return x => x.EndsWith(filterValue, StringComparison.InvariantCultureIgnoreCase);
                case FilterOperator.Contains:
                    return x => x.IndexOf(filterValue, StringComparison.InvariantCultureIgnoreCase) != -1;
                case FilterOperator.IsSet:
                    return x => !string.IsNullOrEmpty(x);
                case FilterOperator.IsNotSet:
                    return string.IsNullOrEmpty;
                case FilterOperator.NotStartsWith:
                    return x => !x.StartsWith(filterValue, StringComparison.InvariantCultureIgnoreCase);
                case FilterOperator.NotContains:
                    return x => x.IndexOf(filterValue, StringComparison.InvariantCultureIgnoreCase) == -1;
                case FilterOperator.NotEndsWith:
                    return x => !x.EndsWith(filterValue, StringComparison.InvariantCultureIgnoreCase);
                default:
                    throw new ArgumentOutOfRangeException(
                        "Operation '" + filter.Operator
                        + "' is not valid for member '" + filter.Name + "'.");
            }
        }

        /// <summary>
        /// For example, member Price, function Sum and group Region give
        /// Aggregate__Price__Sum__Region.
        /// </summary>
        public static string GetAggregateResultReportColumnName(string aggregateMemberName, string function, string groupName)
        {
            return "Aggregate__" + aggregateMemberName + "__" + function + "__" + groupName;
        }

        /// <summary>
        /// With Sex labels Male and Female, StartsWith "ma" matches only Male and becomes IsEqualTo
        /// "Male" or 1. Contains "male" matches both labels and becomes IsContainedIn with a
        /// string[] or int[], array types that FilterElement declares as known. A null set, an
        /// empty name or no filter on the property changes nothing and returns true.
        /// </summary>
        public static bool TryConvertEnumFilters<T>(this FilterSet filterSet, string propertyName, Func<FilterElement, IEnumerable<T>> getEnumValues, EnumConvertType convertType)
        {
            if (filterSet == null || string.IsNullOrEmpty(propertyName))
            {
                return true;
            }

            var filters = GetFilters(filterSet, propertyName);

            if (!filters.Any())
            {
                return true;
            }

            // Under OR, a filter matching no value is skipped and left as it was. Under AND, false
            // is returned, and filters converted earlier in the loop stay converted.
            var filtersAreOred = filterSet.FiltersAreOred;
            foreach (var filter in filters)
            {
                var enumValues = getEnumValues(filter).ToList();
                if (!enumValues.Any())
                {
                    if (filtersAreOred)
                    {
                        continue;
                    }

                    return false;
                }

                // Editing Filters inside the loop works because filters is a separate list;
                // AddFilter appends the replacement, so converted filters move to the end.
                RemoveFilter(filterSet, filter);

                FilterOperator filterOperator;
                object filterValue;
                if (enumValues.Count == 1)
                {
                    filterOperator = FilterOperator.IsEqualTo;
                    switch (convertType)
                    {
                        case EnumConvertType.StringValue:
                            filterValue = Enum.GetName(typeof(T), enumValues[0]);
                            break;
                        case EnumConvertType.IntegerValue:
                            filterValue = Convert.ToInt32(enumValues[0]);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(convertType), convertType, null);
                    }
                }
                else
                {
                    filterOperator = FilterOperator.IsContainedIn;
                    switch (convertType)
                    {
                        case EnumConvertType.StringValue:
                            filterValue = enumValues.Select(s => Enum.GetName(typeof(T), s)).ToArray();
                            break;
                        case EnumConvertType.IntegerValue:
                            filterValue = enumValues.Select(s => Convert.ToInt32(s)).ToArray();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(convertType), convertType, null);
                    }
                }

                AddFilter(filterSet, new FilterElement(propertyName, filterOperator, filterValue));
            }

            return true;
        }

        /// <summary>
        /// Gets each filter's enum values by matching its text against the dictionary labels
        /// through GetEnumValues.
        /// </summary>
        public static bool TryConvertEnumFilters<T>(this FilterSet filterSet, string propertyName, IDictionary<T, string> enumDictionary, EnumConvertType convertType)
        {
            Func<FilterElement, IEnumerable<T>> getEnumValues = filter => filter.GetEnumValues(enumDictionary);
            return TryConvertEnumFilters(filterSet, propertyName, getEnumValues, convertType);
        }

        /// <summary>
        /// Same matching and AND/OR rules as TryConvertEnumFilters, but the set is left untouched
        /// and the keys are collected instead.
        /// </summary>
        public static bool TryGetFilteredEnumValues<T>(this FilterSet filterSet, string propertyName, IDictionary<T, string> enumDictionary, out List<T> filteredValues)
        {
            // Assigned first, so early true returns give an empty list. A false return may keep
            // values from earlier filters, and duplicates across filters are not removed.
            filteredValues = new List<T>();

            if (filterSet == null || string.IsNullOrEmpty(propertyName))
            {
                return true;
            }

            var filters = GetFilters(filterSet, propertyName);

            if (!filters.Any())
            {
                return true;
            }

            var filtersAreOred = filterSet.FiltersAreOred;
            foreach (var filter in filters)
            {
                var enumValues = filter.GetEnumValues(enumDictionary).ToList();
                if (!enumValues.Any())
                {
                    if (filtersAreOred)
                    {
                        continue;
                    }

                    return false;
                }

                filteredValues.AddRange(enumValues);
            }

            return true;
        }

        /// <summary>
        /// Lazily yields the dictionary keys whose label passes the filter's predicate, which is
        /// rebuilt for each entry; unsupported operators throw only when the result is enumerated.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>(this FilterElement filter, IDictionary<T, string> enumDictionary)
        {
            return enumDictionary
                .Where(x => filter.GetStringComparisonFunction().Invoke(x.Value))
                .Select(s => s.Key)
                .Distinct();
        }

        /// <summary>
        /// Renames members in place and returns the same instance, or null for a null set; Groups
        /// and Aggregates may be null and are then skipped. Every name must be a key of map, or the
        /// indexer throws KeyNotFoundException. Mapped filter names must still pass the
        /// word-character check in FilterElement.Name.
        /// </summary>
        public static FilterSet ApplyMapping(
            this FilterSet filterSet,
            IDictionary<string, string> map)
        {
            if (filterSet == null)
            {
                return null;
            }

            foreach (var filterElement in filterSet.Filters)
            {
                filterElement.Name = map[filterElement.Name];
            }

            foreach (var sortingElement in filterSet.Sortings)
            {
                sortingElement.Member = map[sortingElement.Member];
            }

            if (filterSet.Groups != null)
            {
                foreach (var groupElement in filterSet.Groups)
                {
                    // The incoming name is saved into an empty UiMember before Member is renamed,
                    // so UiMemberName still reports it.
                    if (string.IsNullOrEmpty(groupElement.UiMember))
                    {
                        groupElement.UiMember = groupElement.Member;
                    }

                    groupElement.Member = map[groupElement.Member];
                }
            }

            if (filterSet.Aggregates != null)
            {
                foreach (var aggregateElement in filterSet.Aggregates)
                {
                    if (string.IsNullOrEmpty(aggregateElement.UiMember))
                    {
                        aggregateElement.UiMember = aggregateElement.Member;
                    }

                    aggregateElement.Member = map[aggregateElement.Member];
                }
            }

            return filterSet;
        }


        /// <summary>
        /// Arrays are fixed-size IList implementations whose Add throws NotSupportedException, so
        /// an array is first copied into a List.
        /// </summary>
        public static void AddFilter(this FilterSet filterSet, FilterElement filter)
        {
            if (filterSet.Filters is FilterElement[])
            {
                filterSet.Filters = filterSet.Filters.ToList();
            }

            filterSet.Filters.Add(filter);
        }

        /// <summary>
        /// An array is replaced by a new List without the element, which drops every reference to
        /// it; other lists lose only the first occurrence through Remove.
        /// </summary>
        public static void RemoveFilter(this FilterSet filterSet, FilterElement filter)
        {
            if (filterSet.Filters is FilterElement[])
            {
                filterSet.Filters = filterSet.Filters.Where(x => x != filter).ToList();
            }
            else
            {
                filterSet.Filters.Remove(filter);
            }
        }
    }
}
