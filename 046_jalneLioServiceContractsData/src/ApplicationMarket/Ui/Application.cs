/*
 * Serializable description of a market application. It covers identity, name and description, web,
 * logo, settings and store links, API client user name, type, CRM key and activity flag, a
 * subscription message, manual links, a many-API-clients flag, settings button text and a
 * developer email. Every member is IsRequired.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
    [DataContract]
    public class Application
    {
        /// <summary>
        /// Nullable although required: the member must appear in the data, but null is allowed.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Virtual, like AppMarketProduct.Description, so subclasses can override it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public virtual string Description { get; set; }

        [DataMember(IsRequired = true)]
        public string WebSiteUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string LogoUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string SettingsUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string ApiClientUserName { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = true)]
        public ApplicationType ApplicationType { get; set; }

        [DataMember(IsRequired = true)]
        public string AppStoreUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string GooglePlayUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string CrmAppKey { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActiveInCrm { get; set; }

        [DataMember(IsRequired = true)]
        public string SubscriptionNotPossibleMessage { get; set; }

        [DataMember(IsRequired = true)]
        public string ConnectionManualUrl { get; set; }

        [DataMember(IsRequired = true)]
        public string UserManualUrl { get; set; }

        /// <summary>
        /// A plain flag; nothing in this type enforces it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool CanHaveManyApiClients { get; set; }

        [DataMember(IsRequired = true)]
        public string SettingsButtonName { get; set; }

        [DataMember(IsRequired = true)]
        public string DevelopersEmail { get; set; }
    }
}
