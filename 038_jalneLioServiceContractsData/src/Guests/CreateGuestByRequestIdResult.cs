/*
 * Result carrying one guest token string, set by the one-argument constructor or a serializer; the
 * parameterless constructor leaves it null.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class CreateGuestByRequestIdResult
  {
    public CreateGuestByRequestIdResult()
    {
    }

    public CreateGuestByRequestIdResult(string guestToken)
    {
      GuestToken = guestToken;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public string GuestToken { get; private set; }
  }
}
