/*
 * Root of a loyalty trace tree, in which programs hold campaigns, campaigns hold bindings, and
 * bindings hold actions and conditions. The parameterless constructor starts an empty list; the
 * other keeps the passed list as is.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class LoyaltyTraceCalculation
  {
    public LoyaltyTraceCalculation()
    {
      Programs = new List<ProgramTrace>();
    }

    public LoyaltyTraceCalculation(IList<ProgramTrace> programs)
    {
      Programs = programs;
    }

    [DataMember(Name = "programs")]
    public IList<ProgramTrace> Programs { get; set; }
  }
}
