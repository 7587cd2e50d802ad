/*
 * Criteria for querying locks: a required organization or network id, three optional flags and a
 * nullable minimum duration in milliseconds.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Locks
{
  [DataContract]
  [ProtoContract]
  public class LockFilter
  {
    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid OrganizationOrNetworkId { get; set; } = Guid.Empty;
    
    [DataMember]
    [ProtoMember(2)]
    public bool OnlyLong { get; set; }
    
    [DataMember]
    [ProtoMember(3)]
    public int? MinDurationMs { get; set; }
    
    [DataMember]
    [ProtoMember(4)]
    public bool Overdue { get; set; }
    
    [DataMember]
    [ProtoMember(5)]
    public bool WithoutPos { get; set; }
  }
}
