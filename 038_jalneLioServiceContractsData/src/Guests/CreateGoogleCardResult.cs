/*
 * Result holding one token string; the setter is private, so outside a serializer only the
 * one-argument constructor sets it, and the parameterless one leaves it null.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class CreateGoogleCardResult
  {
    public CreateGoogleCardResult()
    {
    }

    public CreateGoogleCardResult(string javaScriptWebToken)
    {
      JavaScriptWebToken = javaScriptWebToken;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public string JavaScriptWebToken { get; private set; }
  }
}
