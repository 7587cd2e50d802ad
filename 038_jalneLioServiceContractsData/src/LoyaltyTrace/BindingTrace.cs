/*
 * Trace of one action-condition binding: its actions and conditions, whether it was satisfied,
 * whether it stopped further execution, and a results text. The lists are stored as passed, not
 * copied, and are serialized under camelCase names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
  [DataContract]
  public sealed class BindingTrace
  {
    /// <summary>
    /// In the parameter order, stopFurtherExecution comes second, before the lists, while
    /// isSatisfied follows them.
    /// </summary>
    public BindingTrace(Guid id, bool stopFurtherExecution, IList<ActionTrace> actions, IList<ConditionTrace> conditions, 
      bool isSatisfied, string resultsDescription)
    {
      Id = id;
      StopFurtherExecution = stopFurtherExecution;
      Actions = actions;
      Conditions = conditions;
      IsSatisfied = isSatisfied;
      ResultsDescription = resultsDescription;
    }
    
    [DataMember(Name = "id")]
    public Guid Id { get; set; }
    
    [DataMember(Name = "actions")]
    public IList<ActionTrace> Actions { get; set; }
    
    [DataMember(Name = "conditions")]
    public IList<ConditionTrace> Conditions { get; set; }
    
    [DataMember(Name = "isSatisfied")]
    public bool IsSatisfied { get; set; }
    
    [DataMember(Name = "stopFurtherExecution")]
    public bool StopFurtherExecution { get; set; }
    
    [DataMember(Name = "resultsDescription")]
    public string ResultsDescription { get; set; }
  }
}
