/*
 * Holds a loyalty counter's period and company for company export, alongside the inherited Id and
 * Revision, and returns each one by name for generic readers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class LoyaltyCounter : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "Period", "CompanyId" };
		/// <summary>
		/// CounterPeriod is written fully qualified because this file has no using directive for
		/// its namespace.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "Period", typeof(jalneLio.Common.Enums.CounterPeriod) }, { "CompanyId", typeof(short) } };

		[DataMember]
		public jalneLio.Common.Enums.CounterPeriod Period { get; set; }

		[DataMember]
		public short CompanyId { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "Period":
					return Period;
				case "CompanyId":
					// Boxed as short, so callers must unbox with (short) or convert it; a direct
					// (int) cast throws InvalidCastException.
					return CompanyId;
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
