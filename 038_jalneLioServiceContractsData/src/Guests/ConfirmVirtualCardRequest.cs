/*
 * Request pairing an id with a confirmation code; the public parameterless constructor leaves Id
 * empty and ConfirmationCode null until a serializer or the two-argument constructor fills them.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class ConfirmVirtualCardRequest
  {
    public ConfirmVirtualCardRequest()
    {
    }

    public ConfirmVirtualCardRequest(Guid id, string confirmationCode)
    {
      Id = id;
      ConfirmationCode = confirmationCode;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid Id { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public string ConfirmationCode { get; private set; }
  }
}
