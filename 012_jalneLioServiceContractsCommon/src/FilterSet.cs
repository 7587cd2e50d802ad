namespace jalneLio.Service.Contracts.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// The filter set.
    /// </summary>
    [DataContract]
    public class FilterSet
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public FilterSet()
        {
            this.ConcatType = ConcatenationType.And;
            this.Filters = new List<FilterElement>();
            this.Groups = new List<GroupElement>();
            this.Sortings = new List<SortElement>();
            this.Aggregates = new List<AggregateElement>();
            this.SelectedColumns = new List<string>();
        }

        /// <summary>
        /// Builds a set with one filter and also selects the filtered field as the only column.
        /// </summary>
        public FilterSet(string fieldName, object value, FilterOperator operation = FilterOperator.IsEqualTo)
            : this()
        {
            this.SelectedColumns.Add(fieldName);
            // FilterElement validates the field name here, so an illegal name throws from this
            // constructor.
            Filters.Add(new FilterElement(fieldName, operation, value));
        }


        /// <summary>
        /// Concatenation applies to every filter in the set; there is no per-filter mix of And and
        /// Or.
        /// </summary>
        [DataContract]
        public enum ConcatenationType
        {
            [EnumMember]
            And,

            [EnumMember]
            Or
        }

        /// <summary>
        /// Gets a value indicating whether the filters are ored.
        /// </summary>
        public bool FiltersAreOred
        {
            // Helpers use this to decide whether a filter that matches nothing can be skipped (Or)
            // or makes the whole set unsatisfiable (And).
            get { return this.ConcatType == ConcatenationType.Or; }
        }

        /// <summary>
        /// Gets or sets the ConcatType.
        /// </summary>
        [DataMember(Name = "concatType")]
        public ConcatenationType ConcatType { get; set; }

        /// <summary>
        /// Gets or sets the Filter list.
        /// </summary>
        [DataMember(Name = "filters")]
        public IList<FilterElement> Filters { get; set; }

        /// <summary>
        /// Gets or sets the group list.
        /// </summary>
        [DataMember(Name = "groups")]
        public IList<GroupElement> Groups { get; set; }

        /// <summary>
        /// Gets or sets the sorting list.
        /// </summary>
        [DataMember(Name = "sortings")]
        public IList<SortElement> Sortings { get; set; }

        /// <summary>
        /// Gets or sets the aggregate list.
        /// </summary>
        [DataMember(Name = "aggregates")]
        public IList<AggregateElement> Aggregates { get; set; }

        /// <summary>
        /// Gets or sets the selected columns list.
        /// </summary>
        [DataMember(Name = "selectedColumns")]
        public IList<string> SelectedColumns { get; set; }

        /// <summary>
        /// Gets or sets the page.
        /// </summary>
        [DataMember(Name = "page")]
        public int Page { get; set; }

        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        [DataMember(Name = "pageSize")]
        public int PageSize { get; set; }

        /// <summary>
        /// Null Filters gives an empty string, while an empty list gives an explicit "get all"
        /// text, so the two cases stay distinguishable in logs.
        /// </summary>
        public override string ToString()
        {
            return this.Filters != null
                       ? this.Filters.Count == 0
                             ? "get all items (without filter)"
                             : string.Join(
                                    " "
                                    + this.ConcatType
                                    + " ",
                                    this.Filters.Select(f => string.Format("{0} {1} {2}", f.Name, f.Operator, f.Value)))
                       : string.Empty;
        }

        /// <summary>
        /// Writes parameters to action delegate provided.
        /// </summary>
        /// <param name="logAction">Action execute.</param>
        public void LogParams(Action<string, string> logAction)
        {
            // Page is always logged, even when it is zero; PageSize is logged only when it is
            // nonzero.
            logAction("Page", this.Page.ToString());
            if (this.PageSize != 0)
            {
                logAction("PageSize", this.PageSize.ToString());
            }

            // Filters on the same field are logged as one entry, joined by the set's concatenation
            // type, e.g. "f_Age" gets "Age IsGreaterThan 18 And Age IsLessThan 65". Filters and
            // Sortings are not null-checked here, unlike Groups.
            foreach (var f in this.Filters.GroupBy(f => f.Name))
            {
                logAction("f_" + f.Key, string.Join(string.Format(" {0} ", this.ConcatType), f));
            }

            foreach (SortElement sort in this.Sortings)
            {
                logAction("s_" + sort.Member, sort.Ascending ? "ASC" : "DESC");
            }

            if (this.Groups != null)
            {
                logAction("Groups", string.Join(",", this.Groups.Select(g => string.Format("g_{0}", g))));
            }
        }
    }
}
