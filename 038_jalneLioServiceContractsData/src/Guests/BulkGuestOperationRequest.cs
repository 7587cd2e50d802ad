/*
 * Request contract naming an organization or network, a set of guest login entries and the acting
 * user. It is serialized by both the data-contract serializer and protobuf-net, and its private
 * setters leave values to the constructors or a serializer.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public sealed class BulkGuestOperationRequest
  {
    /// <summary>
    /// Serializer constructor: chains to the main one with Guid.Empty, a null id array and a null
    /// user name.
    /// </summary>
    private BulkGuestOperationRequest()
      : this(default, default!, default!)
    {
    }

    public BulkGuestOperationRequest(Guid organizationOrNetworkId, Guid[] loginEntryIds, string userName)
    {
      OrganizationOrNetworkId = organizationOrNetworkId;
      LoginEntryIds = loginEntryIds;
      UserName = userName;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid OrganizationOrNetworkId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public Guid[] LoginEntryIds { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(99, IsRequired = true)]
    public string UserName { get; private set; }
  }
}
