/*
 * Export contract for a company's custom counter settings. It holds a period, a counter type and a
 * readiness state from the common enums, an Int32 value, a creation time and an optional
 * last-modified time. The names array, the type map and the switch keep these seven values, plus
 * Id and Revision, in one order.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CustomCounterSettings : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(CompanyId), nameof(Period), nameof(CounterType), nameof(Value), nameof(Readiness), nameof(WhenCreated), nameof(LastModified) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "CompanyId", typeof(Int16) }, { "Period", typeof(CounterPeriod) }, { "CounterType", typeof(CustomCounterType) }, { "Value", typeof(Int32) }, { "Readiness", typeof(CounterReadiness) }, { "WhenCreated", typeof(DateTime) }, { "LastModified", typeof(DateTime?) } };

		[DataMember]
		public System.Int16 CompanyId { get; set; }

		[DataMember]
		public CounterPeriod Period { get; set; }

		[DataMember]
		public CustomCounterType CounterType { get; set; }

		/// <summary>
		/// An Int32 with no range check; negative values are stored as given.
		/// </summary>
		[DataMember]
		public System.Int32 Value { get; set; }

		[DataMember]
		public CounterReadiness Readiness { get; set; }

		[DataMember]
		public System.DateTime WhenCreated { get; set; }

		/// <summary>
		/// Null when no modification time is stored; GetPropertyValue then returns null.
		/// </summary>
		[DataMember]
		public System.DateTime? LastModified { get; set; }

		/// <summary>
		/// Enum members come back boxed as their enum types, so GetType() on the result for
		/// "Period" is CounterPeriod, which matches the type map.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(CompanyId):
					return CompanyId;
				case nameof(Period):
					return Period;
				case nameof(CounterType):
					return CounterType;
				case nameof(Value):
					return Value;
				case nameof(Readiness):
					return Readiness;
				case nameof(WhenCreated):
					return WhenCreated;
				case nameof(LastModified):
					return LastModified;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
