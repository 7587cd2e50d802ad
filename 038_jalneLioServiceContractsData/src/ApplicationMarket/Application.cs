/*
 * Describes one application inside an application-market product. It holds its type, links to web,
 * store, settings and manual pages, screenshots, a developer e-mail, and whether the organization
 * has bought it. AppMarketProductId points back to the owning AppMarketProduct, whose Applications
 * list holds these objects. Protobuf field numbers 1 to 19 fix the wire layout for both
 * serializers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    [DataContract]
    [ProtoContract]
    public class Application
    {
        /// <summary>
        /// Public literal tokens with their braces included. This class only declares them and
        /// performs no substitution, so any URL property here holds such a token unchanged.
        /// </summary>
        public const string BizUserAccessTokenPlaceholder = "{bizUserAccessToken}";
        public const string OrganizationIdPlaceholder = "{organizationId}";

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Decimal rather than an integer, matching the decimal counts used on AppMarketProduct.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public decimal Quantity { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(4, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(5, IsRequired = false)]
        public string WebSiteUrl { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(6, IsRequired = false)]
        public string AppStoreUrl { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(7, IsRequired = false)]
        public string GooglePlayUrl { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public ApplicationType ApplicationType { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(9, IsRequired = false)]
        public string LogoUrl { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(10, IsRequired = false)]
        public string SettingsUrl { get; set; }

        /// <summary>
        /// There is no initializer here, so the list stays null until it is set or deserialized.
        /// This differs from AppMarketProduct.Applications, which starts empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(11, IsRequired = false)]
        public IList<ApplicationScreenshot> Screenshots { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(12, IsRequired = false)]
        public string SubscriptionNotPossibleMessage { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(13, IsRequired = false)]
        public string ConnectionManualUrl { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(14, IsRequired = false)]
        public string UserManualUrl { get; set; }

        /// <summary>
        /// This flag and the other optional booleans fall back to false when the member is absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(15, IsRequired = false)]
        public bool CanHaveManyClients { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(16, IsRequired = false)]
        public string SettingsButtonName { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(17, IsRequired = false)]
        public bool IsOrganizationBoughtThisApplication { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(18, IsRequired = false)]
        public string DevelopersEmail { get; set; }

        /// <summary>
        /// A required back reference to the product that contains this application.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(19, IsRequired = true)]
        public Guid AppMarketProductId { get; set; }

        /// <summary>
        /// Prints only Id and Name, in the same format as AppMarketProduct.ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Id:{0}, Name:{1}", Id, Name);
        }
    }
}
