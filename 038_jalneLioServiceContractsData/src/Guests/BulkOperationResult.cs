/*
 * Tally of a bulk run: counts of total, succeeded, failed and skipped items, an optional per-key
 * error map and an in-progress flag. It uses lowercase wire names for the data-contract serializer
 * and numbered tags for protobuf.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class BulkOperationResult
  {
    [DataMember(IsRequired = true, Name = "total")]
    [ProtoMember(1, IsRequired = true)]
    public int Total { get; set; }

    [DataMember(IsRequired = true, Name = "succeeded")]
    [ProtoMember(2, IsRequired = true)]
    public int Succeeded { get; set; }

    [DataMember(IsRequired = true, Name = "failed")]
    [ProtoMember(3, IsRequired = true)]
    public int Failed { get; set; }

    [DataMember(IsRequired = false, Name = "skipped")]
    [ProtoMember(4, IsRequired = false)]
    public int Skipped { get; set; }

    [DataMember(IsRequired = false, Name = "errors")]
    [ProtoMember(5, IsRequired = false)]
    public Dictionary<string, string>? Errors { get; set; }

    [DataMember(IsRequired = false, Name = "operationIsInProgress")]
    [ProtoMember(6, IsRequired = false)]
    public bool OperationIsInProgress { get; set; }

    /// <summary>
    /// Fail(5) yields Total 5, Failed 5, Succeeded 0; Success(5) mirrors it with Succeeded 5;
    /// Skipped stays 0 in both.
    /// </summary>
    public static BulkOperationResult Fail(int count) => new BulkOperationResult { Total = count, Failed = count };
    public static BulkOperationResult Success(int count) => new BulkOperationResult { Total = count, Succeeded = count };

    public void AddError(string key, string value)
    {
      // Errors stays null until the first error, so readers must handle a null map; a repeated key
      // overwrites its earlier message.
      Errors ??= new Dictionary<string, string>();
      Errors[key] = value;
    }

    public override string ToString()
    {
      // Errors and OperationIsInProgress are left out of this text.
      return $"Total: {Total}, Succeeded: {Succeeded}, Failed: {Failed}, Skipped: {Skipped}";
    }
  }
}
