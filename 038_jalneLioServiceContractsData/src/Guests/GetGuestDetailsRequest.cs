/*
 * Request naming a guest login entry, an organization or network and a user, all three marked
 * required on the wire.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class GetGuestDetailsRequest
  {
    /// <summary>
    /// Unlike the public constructor, this one does not chain, so the null check below applies only
    /// to instances built in code.
    /// </summary>
    private GetGuestDetailsRequest()
    {
    }

    public GetGuestDetailsRequest(Guid loginEntryId, Guid organizationOrNetworkId, string userName)
    {
      LoginEntryId = loginEntryId;
      OrganizationOrNetworkId = organizationOrNetworkId;
      // A null userName throws ArgumentNullException; the ids are not checked, so Guid.Empty
      // passes.
      UserName = userName ?? throw new ArgumentNullException(nameof(userName));
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid LoginEntryId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public Guid OrganizationOrNetworkId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(3, IsRequired = true)]
    public string UserName { get; private set; }
  }
}
