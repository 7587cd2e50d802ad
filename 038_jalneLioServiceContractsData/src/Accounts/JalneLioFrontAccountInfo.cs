/*
 * Carries one required organization external ID string, which only the DataContract serializer
 * writes because the class has no protobuf attributes.
 */
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
	public class JalneLioFrontAccountInfo
	{
		[DataMember(IsRequired = true)]
        public string OrganizationExternalId { get; set; }
	}
}
