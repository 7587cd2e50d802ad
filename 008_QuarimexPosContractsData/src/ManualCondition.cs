/*
 * Describes one manual condition of a loyalty program by id and name, together with flags for
 * whether it is activated, whether it is a dynamic discount and whether it applies on the cashier
 * screen.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "manualCondition")]
    public class ManualCondition
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "isActivated", IsRequired = true)]
        public bool IsActivated { get; set; }

        [DataMember(Name = "isDynamicDiscount", IsRequired = true)]
        public bool IsDynamicDiscount { get; set; }

        /// <summary>
        /// The only optional member; when it is never set it keeps the bool default, false.
        /// </summary>
        [DataMember(Name = "isApplicableOnCashierScreen")]
        public bool IsApplicableOnCashierScreen { get; set; }
    }
}
