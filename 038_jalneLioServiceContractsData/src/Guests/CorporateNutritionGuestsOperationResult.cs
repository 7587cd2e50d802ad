/*
 * Result reporting how many guests were requested and how many were affected, together with the
 * corporate nutrition program name; protected setters let derived types adjust these values.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public class CorporateNutritionGuestsOperationResult
  {
    /// <summary>
    /// Protected and marked obsolete, so direct use draws a compiler warning; it leaves both counts
    /// at zero and the name null.
    /// </summary>
    [Obsolete("For serialization only")]
    protected CorporateNutritionGuestsOperationResult() { }

    public CorporateNutritionGuestsOperationResult(
      int requestedGuestsCount, int affectedGuestsCount, string corporateNutritionProgramName)
    {
      RequestedGuestsCount = requestedGuestsCount;
      AffectedGuestsCount = affectedGuestsCount;
      CorporateNutritionProgramName = corporateNutritionProgramName;
    }
    
    [DataMember]
    [ProtoMember(1)]
    public int RequestedGuestsCount { get; protected set; }

    [DataMember]
    [ProtoMember(2)]
    public int AffectedGuestsCount { get; protected set; }

    [DataMember]
    [ProtoMember(3)]
    public string CorporateNutritionProgramName { get; protected set; }
  }
}
