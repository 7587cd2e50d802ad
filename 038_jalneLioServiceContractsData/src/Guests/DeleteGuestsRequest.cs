/*
 * Request to delete the guests of an organization or network in a given mode, with a table-lock
 * flag and the acting user name. It travels over both data-contract and protobuf serialization,
 * with UserName on tag 99.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class DeleteGuestsRequest
  {
    /// <summary>
    /// Serializer constructor: chains with Guid.Empty, the zero value of DeleteGuestsMode, false
    /// and a null name.
    /// </summary>
    private DeleteGuestsRequest()
      : this(default, default, default, default!)
    {
    }

    public DeleteGuestsRequest(Guid organizationOrNetworkId, DeleteGuestsMode mode, bool useTableLocks,
      string userName)
    {
      OrganizationOrNetworkId = organizationOrNetworkId;
      Mode = mode;
      UseTableLocks = useTableLocks;
      UserName = userName;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid OrganizationOrNetworkId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public DeleteGuestsMode Mode { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(3, IsRequired = true)]
    public bool UseTableLocks { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(99, IsRequired = true)]
    public string UserName { get; private set; }
  }
}
