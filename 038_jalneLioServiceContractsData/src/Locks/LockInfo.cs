/*
 * Describes one lock for reporting: holder company, thread and correlation id, purpose, write
 * flag, timeout, start time and waiter count. Init stamps the calling thread, the current UTC time
 * and the correlation id, and CreateCopy rebuilds a record through Init. Protobuf carries the
 * start time as a GrpcDateTime field, while the data-contract serializer sees the DateTime
 * property.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;
using ProtoBuf;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Data.Locks
{
  [DataContract]
  [ProtoContract]
  public class LockInfo
  {
    public LockInfo()
    {
    }

    private LockInfo(Guid id, short companyId, string purpose, bool isWrite, bool isLongLock, TimeSpan timeout)
    {
      Init(id, companyId, purpose, isWrite, isLongLock, timeout);
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid Id { get; set; }
    
    [DataMember(IsRequired = false)]
    [ProtoMember(2, IsRequired = false)]
    public string CompanyName { get; set; }
    
    [DataMember(IsRequired = false)]
    [ProtoMember(3, IsRequired = false)]
    public bool IsNetwork { get; set; }
    
    [DataMember(IsRequired = false)]
    [ProtoMember(4, IsRequired = false)]
    public string CrmId { get; set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(5, IsRequired = true)]
    public short CompanyId { get; set; }

    [DataMember(IsRequired = false)]
    [ProtoMember(6, IsRequired = false)]
    public string Purpose { get; set; }
    
    /// <summary>
    /// Protobuf tag 7 reads and writes this field directly; StartTime converts to and from it
    /// through an implicit conversion from DateTime, and reads a default DateTime while the field
    /// is null.
    /// </summary>
    [IgnoreDataMember]
    [ProtoMember(7, IsRequired = true)]
    private GrpcDateTime startTime;
    
    [DataMember(IsRequired = true)]
    [ProtoIgnore]
    public DateTime StartTime
    {
      get => startTime?.ToDateTime() ?? new DateTime();
      set => startTime = value;
    }
    
    [DataMember(IsRequired = false)]
    [ProtoMember(8, IsRequired = false)]
    public int TimeoutMs { get; set; }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(9, IsRequired = true)]
    public bool IsWrite { get; set; }
    
    [DataMember(IsRequired = true)]
    [ProtoMember(10, IsRequired = true)]
    public bool IsLongLock { get; set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(11, IsRequired = true)]
    public Guid CorrelationId { get; set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(12, IsRequired = true)]
    public int ThreadId { get; set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(13, IsRequired = true)]
    public int WaitersCount { get; set; }
    
    /// <summary>
    /// Elapsed milliseconds since StartTime by SystemTime.UtcNow, truncated to int: a lock started
    /// 1.5 s ago reports 1500. It has no DataMember, so neither serializer sends it.
    /// </summary>
    [ProtoIgnore]
    public int DurationMs => (int) (SystemTime.UtcNow - StartTime).TotalMilliseconds;

    public void Init(Guid id, short companyId, string purpose, bool isWrite, bool isLongLock, TimeSpan timeout)
    {
      Id = id;
      CompanyId = companyId;
      Purpose = purpose;
      ThreadId = Thread.CurrentThread.ManagedThreadId;
      IsWrite = isWrite;
      IsLongLock = isLongLock;
      // Fractions of a millisecond are dropped, so a 2.5 ms timeout is stored as 2.
      TimeoutMs = (int) timeout.TotalMilliseconds;
      StartTime = SystemTime.UtcNow;
      CorrelationId = ThroughCorrelationId.CorrelationId;
    }

    public LockInfo CreateCopy()
    {
      // The copy runs Init again, so ThreadId, StartTime and CorrelationId are taken fresh from
      // the caller. CompanyName, IsNetwork, CrmId and WaitersCount are not carried over.
      return new LockInfo(Id, CompanyId, Purpose, IsWrite, IsLongLock, TimeSpan.FromMilliseconds(TimeoutMs));
    }
  }
}
