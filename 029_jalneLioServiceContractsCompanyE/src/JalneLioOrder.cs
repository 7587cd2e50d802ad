/*
 * Represents an order for company export: sums, organization and company ids, number, open and
 * close times, counters and optional links, all readable by name. Generic readers walk
 * propertyNames, look up each declared type in PropertyTypes and fetch the value from
 * GetPropertyValue, so the three must stay aligned. Id and Revision come from
 * CompanyExportDataContract.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;
using System.Collections.Generic;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class JalneLioOrder : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "SumAfterDiscount", "FullSum", "CloseOrderSum", "OrganizationId", "CompanyId", "IsDelivery", "SpecificLoginInfoId", "Number", "OpenTime", "CloseTime", "AffectedCounters", "TerminalGroupId" };
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "SumAfterDiscount", typeof(decimal) }, { "FullSum", typeof(decimal) }, { "CloseOrderSum", typeof(decimal?) }, { "OrganizationId", typeof(Guid) }, { "CompanyId", typeof(short) }, { "IsDelivery", typeof(bool?) }, { "SpecificLoginInfoId", typeof(Guid?) }, { "Number", typeof(int) }, { "OpenTime", typeof(DateTimeOffset) }, { "CloseTime", typeof(DateTimeOffset) }, { "AffectedCounters", typeof(AffectedCounters) }, { "TerminalGroupId", typeof(Guid?) } };

		[DataMember]
		public decimal SumAfterDiscount { get; set; }

		[DataMember]
		public decimal FullSum { get; set; }

		/// <summary>
		/// Nullable, unlike the two sums above, so a missing close sum returns null, which is not
		/// the same as 0m.
		/// </summary>
		[DataMember]
		public decimal? CloseOrderSum { get; set; }

		[DataMember]
		public Guid OrganizationId { get; set; }

		/// <summary>
		/// Returned boxed as short, and unboxing needs the exact type:
		/// (int)GetPropertyValue("CompanyId") throws InvalidCastException, while a (short) cast or
		/// Convert.ToInt32 works.
		/// </summary>
		[DataMember]
		public short CompanyId { get; set; }

		/// <summary>
		/// Has three states (true, false or null), and readers have to handle null separately from
		/// false.
		/// </summary>
		[DataMember]
		public bool? IsDelivery { get; set; }

		[DataMember]
		public Guid? SpecificLoginInfoId { get; set; }

		[DataMember]
		public int Number { get; set; }

		/// <summary>
		/// DateTimeOffset keeps its offset, so the boxed value carries both the time and its offset
		/// from UTC.
		/// </summary>
		[DataMember]
		public DateTimeOffset OpenTime { get; set; }

		[DataMember]
		public DateTimeOffset CloseTime { get; set; }

		/// <summary>
		/// The property and its type share the name AffectedCounters. In the type table, typeof
		/// resolves to the type; in GetPropertyValue, the bare name resolves to the property.
		/// </summary>
		[DataMember]
		public AffectedCounters AffectedCounters { get; set; }

		[DataMember]
		public Guid? TerminalGroupId { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "SumAfterDiscount":
					return SumAfterDiscount;
				case "FullSum":
					return FullSum;
				case "CloseOrderSum":
					return CloseOrderSum;
				case "OrganizationId":
					return OrganizationId;
				case "CompanyId":
					return CompanyId;
				case "IsDelivery":
					return IsDelivery;
				case "SpecificLoginInfoId":
					return SpecificLoginInfoId;
				case "Number":
					return Number;
				case "OpenTime":
					return OpenTime;
				case "CloseTime":
					return CloseTime;
				case "AffectedCounters":
					return AffectedCounters;
				case "TerminalGroupId":
					return TerminalGroupId;
			}
			throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + this.GetType().Name + " contract.");
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}
	}
}
