/*
 * Holds a combo offered for an order: the specification id plus one mapping per combo group,
 * exposed as data-contract members with private setters.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class AvailableCombo
    {
        public AvailableCombo(Guid specificationId, ComboGroupMapping[] groupMapping)
        {
            SpecificationId = specificationId;
            // Null is rejected here; an empty array passes.
            GroupMapping = groupMapping ?? throw new ArgumentNullException(nameof(groupMapping));
        }

        [DataMember(Name = "specificationId")]
        public Guid SpecificationId { get; private set; }

        [DataMember(Name = "groupMapping")]
        public ComboGroupMapping[] GroupMapping { get; private set; }
    }
}
