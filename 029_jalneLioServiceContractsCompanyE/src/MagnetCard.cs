/*
 * Represents a card record carrying a SpecificLoginInfoId for company export, with track and
 * number strings, an expiry date, a type, a deletion flag and a company. It exposes every member
 * by name through the static tables and the switch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using jalneLio.Service.Contracts.Data.Guests;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class MagnetCard : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "SpecificLoginInfoId", "Track", "Number", "ValidToDate", "Type", "IsDeleted", "CompanyId" };
		/// <summary>
		/// ValidToDate is the only nullable entry here: an unset expiry returns null, while its
		/// declared type stays DateTime?.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "SpecificLoginInfoId", typeof(Guid) }, { "Track", typeof(string) }, { "Number", typeof(string) }, { "ValidToDate", typeof(DateTime?) }, { "Type", typeof(MagnetCardType) }, { "IsDeleted", typeof(bool) }, { "CompanyId", typeof(short) } };

		[DataMember]
		public Guid SpecificLoginInfoId { get; set; }

		/// <summary>
		/// Track and Number are strings, so leading zeros or letters pass through unchanged.
		/// </summary>
		[DataMember]
		public string Track { get; set; }

		[DataMember]
		public string Number { get; set; }

		[DataMember]
		public DateTime? ValidToDate { get; set; }

		/// <summary>
		/// The property named Type has the enum type MagnetCardType. The case "Type" returns this
		/// property, and this.GetType() in the throw is unaffected because it is a method call.
		/// </summary>
		[DataMember]
		public MagnetCardType Type { get; set; }

		[DataMember]
		public bool IsDeleted { get; set; }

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
				case "SpecificLoginInfoId":
					return SpecificLoginInfoId;
				case "Track":
					return Track;
				case "Number":
					return Number;
				case "ValidToDate":
					return ValidToDate;
				case "Type":
					return Type;
				case "IsDeleted":
					return IsDeleted;
				case "CompanyId":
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
