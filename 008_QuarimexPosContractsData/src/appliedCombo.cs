/*
 * Records a combo applied to an order: its own id, the specification it follows and the order item
 * ids it covers.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "appliedCombo")]
    public class AppliedCombo
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "specificationId")]
        public Guid SpecificationId { get; set; }

        [DataMember(Name = "orderItemIds")]
        public Guid[] OrderItemIds { get; set; }
    }
}
