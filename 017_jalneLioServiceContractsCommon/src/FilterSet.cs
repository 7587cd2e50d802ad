/*
 * A query description for tabular data: filters joined by one And/Or ConcatType, plus grouping,
 * sorting, aggregates, selected columns and paging, all serialized through DataContract and
 * protobuf. The default constructor fills every list, so helpers can add to them without null
 * checks. The single-filter constructor and Create also select that filter's column. ToString and
 * LogParams render the set for logs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Common
{
	/// <summary>
	/// Набор фильтров, сортировок и параметров страницы для получения табличных данных.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class FilterSet
	{
		public FilterSet()
		{
			ConcatType = ConcatenationType.And;
			Filters = new List<FilterElement>();
			Groups = new List<GroupElement>();
			Sortings = new List<SortElement>();
			Aggregates = new List<AggregateElement>();
			SelectedColumns = new List<string>();
		}

		public FilterSet(FilterElement filterElement)
			: this()
		{
			// The filtered field is added to SelectedColumns, so a set built from one filter
			// selects exactly that column.
			SelectedColumns.Add(filterElement.Name);
			Filters.Add(filterElement);
		}

		public static FilterSet Create<T>(string fieldName, T value, FilterOperator operation = FilterOperator.IsEqualTo)
		{
			return new FilterSet(FilterElement.Create(fieldName, operation, value));
		}

		/// <summary>
		/// False under And, the default set by the constructor.
		/// </summary>
		public bool FiltersAreOred => ConcatType == ConcatenationType.Or;

		/// <summary>
		/// Тип сопоставления всех фильтров.
		/// </summary>
		[DataMember(Name = "concatType")]
		[ProtoMember(1)]
		public ConcatenationType ConcatType { get; set; }

		/// <summary>
		/// Фильтры, применяемые к запрашиваемым данным.
		/// </summary>
		[DataMember(Name = "filters")]
		[ProtoMember(2)]
		public IList<FilterElement> Filters { get; set; }
		
		/// <summary>
		/// Группировка запрашиваемых данных.
		/// </summary>
		[DataMember(Name = "groups")]
		[ProtoMember(3)]
		public IList<GroupElement> Groups { get; set; }

		/// <summary>
		/// Сортировки запрашиваемых данных.
		/// </summary>
		[DataMember(Name = "sortings")]
		[ProtoMember(4)]
		public IList<SortElement> Sortings { get; set; }

		/// <summary>
		/// Агрегации запрашиваемых данных.
		/// </summary>
		[DataMember(Name = "aggregates")]
		[ProtoMember(5)]
		public IList<AggregateElement> Aggregates { get; set; }

		/// <summary>
		/// Список выбранных для отчета колонок.
		/// </summary>
		[DataMember(Name = "selectedColumns")]
		[ProtoMember(6)]
		public IList<string> SelectedColumns { get; set; }

		/// <summary>
		/// Страница загрузки.
		/// </summary>
		[DataMember(Name = "page")]
		[ProtoMember(7)]
		public int Page { get; set; }

		/// <summary>
		/// Размер страницы.
		/// </summary>
		[DataMember(Name = "pageSize")]
		[ProtoMember(8)]
		public int PageSize { get; set; }

		public override string ToString()
		{
			// A null Filters list gives an empty string, and an empty list gives the "get all"
			// text.
			if (Filters != null)
			{
				// Example: two filters under Or render as "a IsEqualTo 1 Or b IsEqualTo 2".
				return Filters.Count > 0
						? string.Join($" {ConcatType} ", Filters.Select(f => $"{f.Name} {f.Operator} {f.Value}"))
						: "get all items (without filter)";
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Passes each parameter to logAction as a name/value pair, and skips PageSize when it is
		/// zero. Each sort becomes "s_&lt;member&gt;" with ASC or DESC.
		/// </summary>
		public void LogParams(Action<string, string> logAction)
		{
			logAction.Invoke("Page", Page.ToString());
			if (PageSize != 0)
			{
				logAction.Invoke("PageSize", PageSize.ToString());
			}
			foreach (var group in Filters.GroupBy(f => f.Name))
			{
				// Grouping by name gives one entry per field, built from FilterElement.ToString;
				// e.g. two "status" filters under And log as f_status = "status IsEqualTo 1 And
				// status IsEqualTo 2".
				logAction.Invoke("f_" + group.Key, string.Join($" {ConcatType} ", group));
			}
			foreach (var sorting in Sortings)
			{
				logAction.Invoke("s_" + sorting.Member, sorting.Ascending ? "ASC" : "DESC");
			}
			if (Groups != null)
			{
				// GroupElement.ToString returns Member, so groups log as "g_region,g_year".
				logAction.Invoke("Groups", string.Join(",", Groups.Select(g => $"g_{g}")));
			}
		}

		[DataContract]
		[ProtoContract]
		public enum ConcatenationType
		{
			[EnumMember, ProtoEnum] And,
			[EnumMember, ProtoEnum] Or,
		}
	}
}
