/*
 * Describes a market application: ids and names, description, URLs for the web site, logo,
 * settings, app stores and manuals, an API client user name, deletion and CRM state, a type, and
 * contact and display text. All nineteen members are required in both contracts and use tags 1 to
 * 19 in declaration order.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
	[DataContract]
	[ProtoContract]
	public class Application
    {
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
        public Guid? Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Virtual, like the product's Description, so a subclass may change its behaviour without
		/// changing tag 3.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public virtual string Description { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public string WebSiteUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public string LogoUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public string SettingsUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public string ApiClientUserName { get; set; }

		/// <summary>
		/// The deleted flag is kept apart from IsActiveInCrm, so an item can be active in CRM and
		/// still be marked deleted, or the reverse.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public bool IsDeleted { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public ApplicationType ApplicationType { get; set; }

		/// <summary>
		/// The blank line between the attributes and the property does not matter; both attributes
		/// still apply to AppStoreUrl.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(10, IsRequired = true)]

		public string AppStoreUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(11, IsRequired = true)]

		public string GooglePlayUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(12, IsRequired = true)]
		public string CrmAppKey { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(13, IsRequired = true)]
		public bool IsActiveInCrm { get; set; }

		/// <summary>
		/// Text given here is carried as is; whether it is shown depends on code outside this
		/// contract.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(14, IsRequired = true)]
		public string SubscriptionNotPossibleMessage { get; set; }

		/// <summary>
		/// String and string name the same type, so these two URLs serialize like the other text
		/// members.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(15, IsRequired = true)]
		public String ConnectionManualUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(16, IsRequired = true)]
		public String UserManualUrl { get; set; }

		/// <summary>
		/// A plain flag; this contract does not check it against ApiClientUserName.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(17, IsRequired = true)]
		public bool CanHaveManyApiClients { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(18, IsRequired = true)]
		public string SettingsButtonName { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(19, IsRequired = true)]
		public string DevelopersEmail { get; set; }
	}
}
