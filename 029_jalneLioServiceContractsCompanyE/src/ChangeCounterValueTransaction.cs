/*
 * Records a change to a counter metric made for an order: when it happened, which login info and
 * metric it touched, the decimal difference, the company and an optional terminal group. The
 * switch in GetPropertyValue, propertyNames and PropertyTypes list the same ten properties, with
 * Id and Revision first. The three must be changed together. No column renames are supplied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class ChangeCounterValueTransaction : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public System.DateTimeOffset CreatedOn { get; set; }
		/// <summary>
		/// OrderId and SpecificLoginInfoId are non-nullable here, so an unset one reads as
		/// Guid.Empty, not null.
		/// </summary>
		[DataMember]
		public System.Guid OrderId { get; set; }
		[DataMember]
		public System.Guid SpecificLoginInfoId { get; set; }
		[DataMember]
		public bool AffectedCounters { get; set; }
		[DataMember]
		public System.Guid CounterMetricId { get; set; }
		/// <summary>
		/// No sign or range is enforced on Diff.
		/// </summary>
		[DataMember]
		public decimal Diff { get; set; }
		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> TerminalGroupId { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Among the value-type properties, only TerminalGroupId can yield null. Any unknown name
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "CreatedOn":return CreatedOn;
			case "OrderId":return OrderId;
			case "SpecificLoginInfoId":return SpecificLoginInfoId;
			case "AffectedCounters":return AffectedCounters;
			case "CounterMetricId":return CounterMetricId;
			case "Diff":return Diff;
			case "CompanyId":return CompanyId;
			case "TerminalGroupId":return TerminalGroupId;
			default:throw  new ArgumentOutOfRangeException("propName", propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}

		#endregion

		#region Static fields

		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"CreatedOn", 
			"OrderId", 
			"SpecificLoginInfoId", 
			"AffectedCounters", 
			"CounterMetricId", 
			"Diff", 
			"CompanyId", 
			"TerminalGroupId", 
		};

		/// <summary>
		/// AffectedCounters is recorded as bool and Diff as decimal, matching the declared
		/// properties.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "CreatedOn", typeof(System.DateTimeOffset) },
			{ "OrderId", typeof(System.Guid) },
			{ "SpecificLoginInfoId", typeof(System.Guid) },
			{ "AffectedCounters", typeof(bool) },
			{ "CounterMetricId", typeof(System.Guid) },
			{ "Diff", typeof(decimal) },
			{ "CompanyId", typeof(short) },
			{ "TerminalGroupId", typeof(System.Nullable<System.Guid>) },
		};

		#endregion
	}
}
