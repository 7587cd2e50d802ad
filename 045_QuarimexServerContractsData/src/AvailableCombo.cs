/*
 * Pairs a combo specification id with a dictionary keyed by Guid whose values may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "availableCombo")]
    public class AvailableCombo
    {
        [DataMember(Name = "specificationId")]
        public Guid SpecificationId { get; set; }

        [DataMember(Name = "orderItemIds")]
        public Dictionary<Guid, Guid?> OrderItemIds { get; set; }
    }
}
