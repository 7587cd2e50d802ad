/*
 * Flat view of one API client: id, user name, key string, organizations and licenses each as a
 * single string, a comment, application and owner names, and client type and state, each with a
 * localized text.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ApiClientWithOrganizations
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string UserName { get; set; }

        [DataMember(IsRequired = true)]
        public string StringKey { get; set; }

        [DataMember(IsRequired = false)]
        public string Organizations { get; set; }

        [DataMember(IsRequired = false)]
        public string Comment { get; set; }

        [DataMember(IsRequired = false)]
        public string ApplicationName { get; set; }

        [DataMember(IsRequired = false)]
        public string OwnerName { get; set; }

        [DataMember(IsRequired = false)]
        public ApiClientType ApiClientType { get; set; }

        /// <summary>
        /// ApiClientTypeLocalized is required while ApiClientType is optional, so incoming data
        /// must carry the text even when the enum value is absent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ApiClientTypeLocalized { get; set; }

        [DataMember(IsRequired = false)]
        public ApiClientState ApiClientState { get; set; }

        [DataMember(IsRequired = false)]
        public string ApiClientStateLocalized { get; set; }

        [DataMember(IsRequired = false)]
        public string BlockReason { get; set; }

        [DataMember(IsRequired = false)]
        public string Licenses { get; set; }
    }
}
