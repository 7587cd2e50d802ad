/*
 * Outcome of a deletion that holds either a count, leaving Exception null, or an exception text,
 * leaving Count at zero; neither constructor sets both.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class DeleteGuestsResult
  {
    public DeleteGuestsResult()
    {
    }

    public DeleteGuestsResult(int count)
    {
      Count = count;
    }

    public DeleteGuestsResult(string exception)
    {
      Exception = exception;
    }

    [DataMember]
    [ProtoMember(1)]
    public int Count { get; private set; }

    [DataMember]
    [ProtoMember(2)]
    public string? Exception { get; private set; }
  }
}
