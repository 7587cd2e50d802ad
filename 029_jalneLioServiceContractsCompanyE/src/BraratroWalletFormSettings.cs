/*
 * Holds BraratroWallet form settings for company export (a required-fields mask, UocId, a URL, a
 * status and error tracking) and lets generic code read every member by name. Id and Revision are
 * inherited from CompanyExportDataContract; the rest are declared here. The same names appear in
 * three places: propertyNames gives their order, PropertyTypes their declared types and
 * GetPropertyValue their values. A member added to one of the three must be added to all of them,
 * or name-driven readers will not see it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class BraratroWalletFormSettings : CompanyExportDataContract
	{
		/// <summary>
		/// Static and shared by every instance; GetPropertyNames returns this same array on each
		/// call.
		/// </summary>
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "CompanyId", "FormRequiredFieldsMask", "UocId", "UserDomainUrl", "Status", "WhenUpdatedUtc", "LastErrorDateUtc", "ErrorMessage", "ErrorsCount" };
		/// <summary>
		/// Needed alongside GetPropertyValue because boxing drops nullability: a set UocId comes
		/// back boxed as Guid and an unset one as null, so only this map shows it is Guid?.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "CompanyId", typeof(short) }, { "FormRequiredFieldsMask", typeof(BraratroWalletFormRequiredFieldsMask) }, { "UocId", typeof(Guid?) }, { "UserDomainUrl", typeof(string) }, { "Status", typeof(BraratroWalletSettingsStatus) }, { "WhenUpdatedUtc", typeof(DateTime?) }, { "LastErrorDateUtc", typeof(DateTime?) }, { "ErrorMessage", typeof(string) }, { "ErrorsCount", typeof(int) } };

		[DataMember]
		public short CompanyId { get; set; }

		[DataMember]
		public BraratroWalletFormRequiredFieldsMask FormRequiredFieldsMask { get; set; }

		[DataMember]
		public Guid? UocId { get; set; }

		[DataMember]
		public string UserDomainUrl { get; set; }

		[DataMember]
		public BraratroWalletSettingsStatus Status { get; set; }

		[DataMember]
		public DateTime? WhenUpdatedUtc { get; set; }

		[DataMember]
		public DateTime? LastErrorDateUtc { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }

		[DataMember]
		public int ErrorsCount { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "CompanyId":
					return CompanyId;
				case "FormRequiredFieldsMask":
					return FormRequiredFieldsMask;
				case "UocId":
					return UocId;
				case "UserDomainUrl":
					return UserDomainUrl;
				case "Status":
					return Status;
				case "WhenUpdatedUtc":
					return WhenUpdatedUtc;
				case "LastErrorDateUtc":
					return LastErrorDateUtc;
				case "ErrorMessage":
					return ErrorMessage;
				case "ErrorsCount":
					return ErrorsCount;
			}
			// Reached for any name that does not match exactly, including a different letter case
			// or null, because a null string matches no case label.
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
