/*
 * A single filter condition made of a field name checked against a pattern, an operator, and a
 * value that travels as a JSON string. The Value setter serializes into jsonValue, the only value
 * field DataContract and protobuf write. The getter returns the cached object or, after
 * deserialization, parses jsonValue once with Json.NET. SubFiltersSet is not serialized and holds
 * nested filters built in code.
 */
using System;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Common
{
	/// <summary>
	/// Элемент отбора табличных данных.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class FilterElement
	{
		/// <summary>
		/// One or more word characters only, e.g. "order_id" passes while "a.b" or "a b" makes the
		/// Name setter throw.
		/// </summary>
		private const string FieldNamePattern = @"^(\w+){1}$";

		private string name;

		/// <summary>
		/// Gives serializers a parameterless constructor.
		/// </summary>
		private FilterElement()
		{
		}

		public FilterElement(string name, FilterOperator @operator, object value)
		{
			this.Name = name;
			this.Operator = @operator;
			this.Value = value;
		}

		/// <summary>
		/// Имя свойства для отбора (в формате SnakeCaseParamName).
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (!Regex.IsMatch(value, FieldNamePattern))
				{
					throw new ArgumentException("Filter element name contains illegal symbols.", "Name");
				}
				name = value;
			}
		}

		/// <summary>
		/// Операция отбора.
		/// </summary>
		[DataMember(Name = "operator", IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public FilterOperator Operator { get; set; }

		/// <summary>
		/// Значение, с которым происходит отбор.
		/// </summary>
		[DataMember(Name = "value")]
		[ProtoMember(3)]
		private string jsonValue;

		[IgnoreDataMember]
		[ProtoIgnore]
		private object innerValue;

		[IgnoreDataMember]
		[ProtoIgnore]
		private bool innerValueIsAssigned;
		
		[IgnoreDataMember]
		[ProtoIgnore]
		public object Value
		{
			get
			{
				if (jsonValue == null)
				{
					return null;
				}
				// After deserialization only jsonValue is filled, so the first read parses it and
				// caches the result. Untyped Json.NET parsing returns its own types, e.g. a whole
				// number comes back as long.
				if (!innerValueIsAssigned)
				{
					innerValue = JsonConvert.DeserializeObject(jsonValue);
					innerValueIsAssigned = true;
				}
				
				return innerValue;
			}
			set
			{
				if (value == null)
				{
					innerValue = null;
					jsonValue = null;
					return;
				}
				// Keeps jsonValue in step with what goes over the wire; e.g. an int array {1, 2}
				// becomes "[1,2]".
				jsonValue = JsonConvert.SerializeObject(value);
				innerValue = value;
				innerValueIsAssigned = true;
			}
		}

		[IgnoreDataMember]
		[ProtoIgnore]
		public FilterSet SubFiltersSet { get; set; }

		public override string ToString()
		{
			return $"{Name} {Operator:G} {Value}";
		}

		public static FilterElement Create<T>(string name, FilterOperator @operator, T value)
		{
			return new FilterElement(name, @operator, value);
		}

		/// <summary>
		/// Создать фильтр по значению null.
		/// </summary>
		public static FilterElement CreateIsNullValueFilter(string name)
		{
			return new FilterElement(name, FilterOperator.IsNull, null);
		}
	}
}
