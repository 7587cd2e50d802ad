/*
 * Request for one guest login entry's cards within an organization on behalf of a user, serialized
 * by both data-contract and protobuf with every member required.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public sealed class GetGuestCardsRequest
  {
    /// <summary>
    /// Serializer constructor: chains with two Guid.Empty ids and a null user name.
    /// </summary>
    private GetGuestCardsRequest()
      : this(default, default, default!)
    {
    }

    public GetGuestCardsRequest(Guid loginEntryId, Guid organizationId, string userName)
    {
      LoginEntryId = loginEntryId;
      OrganizationId = organizationId;
      UserName = userName;
    }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid LoginEntryId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public Guid OrganizationId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(3, IsRequired = true)]
    public string UserName { get; private set; }
  }
}
