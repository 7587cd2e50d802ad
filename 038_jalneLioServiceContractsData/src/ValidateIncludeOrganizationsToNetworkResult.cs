/*
 * Outcome of checking organizations for inclusion in a network. Organizations are split into
 * available ones, ones already in a scheduled task and unavailable ones. It also lists CRM ids
 * that matched nothing and returns the target network. Every member is required for protobuf and
 * has a private setter, so values come only from a constructor or a serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    [ProtoContract]
    public class ValidateIncludeOrganizationsToNetworkResult
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]

        public IList<OrganizationShort> AvailableOrganizations { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]

        public IList<OrganizationShort> ScheduledTaskOrganizations { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]

        public IList<OrganizationShort> UnavailableOrganizations { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]

        public IList<string> WrongCrmIdList { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]

        public Network Network { get; private set; }

        /// <summary>
        /// Parameterless constructor used by serializers: it starts every list empty and Network as
        /// a new object, so no member is null before data is filled in.
        /// </summary>
        private ValidateIncludeOrganizationsToNetworkResult()
        {
            AvailableOrganizations = new List<OrganizationShort>();
            ScheduledTaskOrganizations = new List<OrganizationShort>();
            UnavailableOrganizations = new List<OrganizationShort>();
            WrongCrmIdList = new List<string>();
            Network = new Network();
        }

        /// <summary>
        /// Keeps the given references as they are, without copying or null checks, so callers that
        /// pass null get null members.
        /// </summary>
        public ValidateIncludeOrganizationsToNetworkResult(IList<OrganizationShort> availableOrganizations,
            IList<OrganizationShort> scheduledTaskOrganizations, 
            IList<OrganizationShort> unavailableOrganizations, 
            IList<string> wrongCrmIdList, 
            Network network)
        {
            AvailableOrganizations = availableOrganizations;
            ScheduledTaskOrganizations = scheduledTaskOrganizations;
            UnavailableOrganizations = unavailableOrganizations;
            WrongCrmIdList = wrongCrmIdList;
            Network = network;
        }
    }
}
