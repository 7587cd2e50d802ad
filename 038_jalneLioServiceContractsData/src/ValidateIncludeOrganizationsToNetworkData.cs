/*
 * Request to check whether organizations, given by CRM ids, can be included in the network
 * identified by the id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public class ValidateIncludeOrganizationsToNetworkData
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]

        public IList<string> CrmId { get; private set; } = new List<string>();

        private ValidateIncludeOrganizationsToNetworkData()
        {
        }

        /// <summary>
        /// The array itself becomes CrmId without a copy. An array has a fixed size, so adding to
        /// or removing from this list throws.
        /// </summary>
        public ValidateIncludeOrganizationsToNetworkData(string[] crmId, Guid networkId)
        {
            CrmId = crmId;
            NetworkId = networkId;
        }

		[DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]

        public Guid NetworkId { get; private set; }
    }
}
