/*
 * A company id with integer module ids; LicenseModules starts as an empty array rather than null.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.License
{
  [DataContract]
  [ProtoContract]
  public class License
  {
    [DataMember]
    [ProtoMember(1)]
    public short CompanyId { get; set; }

    [DataMember]
    [ProtoMember(2, IsRequired = true)]
    public int[] LicenseModules { get; set; } = Array.Empty<int>();
  }
}
