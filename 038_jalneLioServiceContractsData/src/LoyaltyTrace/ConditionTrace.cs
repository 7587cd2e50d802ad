/*
 * Trace entry naming one condition by id and short type name, serialized under the camelCase names
 * in its DataMember attributes.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class ConditionTrace
  {
    public ConditionTrace(Guid id, string shortTypeName)
    {
      Id = id;
      ShortTypeName = shortTypeName;
    }
    
    [DataMember(Name = "shortTypeName")]
    public string ShortTypeName { get; set; }
    
    [DataMember(Name = "id")]
    public Guid Id { get; set; }
  }
}
