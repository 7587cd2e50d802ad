/*
 * Guest category condition settings; only the DataMember properties take part in data-contract
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Conditions
{
  [DataContract]
  public sealed class GuestCategoryConditionSettings : IActionConditionSettings
  {
    public GuestCategoryConditionSettings() {
      GuestCategoryIds = new List<Guid>();
    }

    /// <summary>
    /// Copies the ids into a new list, so later changes to the source leave the settings unchanged;
    /// null throws ArgumentNullException.
    /// </summary>
    public GuestCategoryConditionSettings(IEnumerable<Guid> categoryIds) {
      GuestCategoryIds = new List<Guid>(categoryIds);
    }

    [DataMember] public List< Guid > GuestCategoryIds { get; private set; }
    [DataMember] public AffectedGuest AffectedGuest { get; set; }
  }
}
