/*
 * Links an organization, by id and name, to one application-market product. It also records the
 * organization's available license count and a user id string for external applications. The
 * public constructor sets all five members at once.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
	[DataContract]
	[ProtoContract]
	public class AppMarketProductToOrganizationLink
	{
		/// <summary>
		/// A parameterless constructor kept private, so callers must go through the full
		/// constructor while serializers still have a way to create an instance.
		/// </summary>
		private AppMarketProductToOrganizationLink()
		{
		}

		public AppMarketProductToOrganizationLink(Guid organizationId,
			string organizationName,
            AppMarketProduct product,
			decimal availableLicenseCount,
			string userIdForExternalApplications)
		{
			OrganizationId = organizationId;
			OrganizationName = organizationName;
			Product = product;
			AvailableLicenseCount = availableLicenseCount;
			UserIdForExternalApplications = userIdForExternalApplications;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string OrganizationName { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public AppMarketProduct Product { get; set; }

		/// <summary>
		/// Decimal, like the order counts on AppMarketProduct, so license amounts and order limits
		/// share one numeric type.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public decimal AvailableLicenseCount { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public string UserIdForExternalApplications { get; set; }
	}
}
