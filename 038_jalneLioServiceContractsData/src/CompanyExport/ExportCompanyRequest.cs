/*
 * Requests the export of one organization or network to a named import server on behalf of a user.
 * The class is sealed and its setters are private, so after construction outside code cannot
 * change its values.
 */
using ProtoBuf;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [ProtoContract]
    [DataContract]
    public sealed class ExportCompanyRequest
    {
        private ExportCompanyRequest()
        { }
        
        public ExportCompanyRequest(Guid organizationOrNetworkId, string importServerName, string userName)
        {
            OrganizationOrNetworkId = organizationOrNetworkId;
            ImportServerName = importServerName;
            UserName = userName;
        }

        [ProtoMember(1, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; private set; }

        [ProtoMember(2, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string ImportServerName { get; private set; }

        /// <summary>
        /// Tag 99 sits well above the others, leaving 3–98 free for new fields without renumbering.
        /// </summary>
        [ProtoMember(99, IsRequired = true)]
        [DataMember(IsRequired = true)]
        public string UserName { get; private set; }
    }
}
