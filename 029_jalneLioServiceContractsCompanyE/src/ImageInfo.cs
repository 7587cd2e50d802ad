/*
 * Describes one image record for company export, with nullable references plus a required
 * OrganizationId, and lets export code read its members by name. propertyNames, PropertyTypes and
 * the switch in GetPropertyValue must name the same members; Id and Revision are inherited from
 * CompanyExportDataContract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class ImageInfo : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "ExternalId", "Url", "UploadDate", "ProductId", "HierarchyLevelId", "OrganizationId" };
		/// <summary>
		/// Built by a collection initializer, which calls Add, so a repeated key would throw while
		/// the type initializes and leave the class unusable.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "ExternalId", typeof(Guid?) }, { "Url", typeof(string) }, { "UploadDate", typeof(DateTime?) }, { "ProductId", typeof(Guid?) }, { "HierarchyLevelId", typeof(Guid?) }, { "OrganizationId", typeof(Guid) } };

		[DataMember]
		public Guid? ExternalId { get; set; }

		[DataMember]
		public string Url { get; set; }

		[DataMember]
		public DateTime? UploadDate { get; set; }

		[DataMember]
		public Guid? ProductId { get; set; }

		[DataMember]
		public Guid? HierarchyLevelId { get; set; }

		/// <summary>
		/// Not nullable, so an instance that never set it reports Guid.Empty rather than null.
		/// </summary>
		[DataMember]
		public Guid OrganizationId { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "ExternalId":
					return ExternalId;
				case "Url":
					return Url;
				// An unset UploadDate returns null; a set one comes back boxed as DateTime, not
				// DateTime?.
				case "UploadDate":
					return UploadDate;
				case "ProductId":
					return ProductId;
				case "HierarchyLevelId":
					return HierarchyLevelId;
				case "OrganizationId":
					return OrganizationId;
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
