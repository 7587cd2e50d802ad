/*
 * Trace entry naming one action by id and short type name; the camelCase DataMember names set its
 * serialized keys.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class ActionTrace
  {
    public ActionTrace(Guid id, string shortTypeName)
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
