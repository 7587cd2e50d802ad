namespace jalneLio.Service.Contracts.Common
{
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Элемент фильтра.
    /// </summary>
    [DataContract]
    [KnownType(typeof(string[]))]
    [KnownType(typeof(double[]))]
    [KnownType(typeof(int[]))]
    public sealed class FilterElement
    {
        /// <summary>
        /// Accepts only one or more word characters with nothing else, so dots, spaces, brackets
        /// and operators are rejected. Both "Amount" and "Sum_2" pass, while "a.b" fails.
        /// </summary>
        private const string FieldNamePattern = @"^(\w+){1}$";

        private string name;

        /// <summary>
        /// Parameterless constructor for serialization; it skips the name check, and the serializer
        /// assigns Name through the validating setter.
        /// </summary>
        protected FilterElement()
        {
        }


        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="name">Имя аналитического показателя.</param>
        /// <param name="operator">Логика сравнения.</param>
        /// <param name="value">Значение показателя.</param>
        public FilterElement(string name, FilterOperator @operator, object value)
        {
            this.Name = name;
            this.Operator = @operator;
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "name", IsRequired = true)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Regex.IsMatch throws ArgumentNullException on a null value, so a null name fails
                // here before the pattern check runs.
                if (!Regex.IsMatch(value, FieldNamePattern))
                {
                    throw new System.ArgumentException("Filter element name contains illegal symbols.", "Name");
                }

                this.name = value;
            }
        }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        [DataMember(Name = "operator", IsRequired = true)]
        public FilterOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "value", IsRequired = true)]
        public object Value { get; set; }

        /// <summary>
        /// Not a DataMember, so nested filters are dropped when the element is serialized.
        /// </summary>
        public FilterSet SubFiltersSet { get; set; }

        public override string ToString()
        {
            // The G format prints the operator by its enum name, e.g. "Price IsGreaterThan 10".
            return string.Format("{0} {1:G} {2}", this.Name, this.Operator, this.Value);
        }
    }
}
