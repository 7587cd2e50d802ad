/*
 * Order data contract: identifiers, dates, line items, delivery flag, comments, order type and
 * sums. Most members are marked optional.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Api.Data.Order
{
    [DataContract]
    public class Order
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }
        
        [DataMember(Name = "externalId", IsRequired = false)]
        public string ExternalId { get; set; }

        /// <summary>
        /// Date and LocalDate are plain strings, so no date format is enforced at this level.
        /// </summary>
        [DataMember(Name = "date", IsRequired = false)]
        public string Date { get; set; }

        [DataMember(Name = "localDate", IsRequired = false)]
        public string LocalDate { get; set; }

        /// <summary>
        /// Declared with default DataMember settings, so it is optional and may be null.
        /// </summary>
        [DataMember(Name = "items")]
        public OrderItem[] Items { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays distinct from false.
        /// </summary>
        [DataMember(Name = "isDelivery")]
        public bool? IsDelivery { get; set; }

        [DataMember(Name = "comment", IsRequired = false)]
        public string Comment { get; set; }

        [DataMember(Name = "waiterName", IsRequired = false)]
        public string WaiterName { get; set; }

        /// <summary>
        /// The order type comes from the Front.Data contracts namespace, not the Api one.
        /// </summary>
        [DataMember(Name = "orderType", IsRequired = false)]
        public JalneLioOrderType OrderType { get; set; }

        [DataMember(Name = "fullSum", IsRequired = false)]
        public decimal FullSum { get; set; }
        
        /// <summary>
        /// Decimal like FullSum. When absent, both default to 0.
        /// </summary>
        [DataMember(Name = "maxBonusSum", IsRequired = false)]
        public decimal MaxBonusSum { get; set; }
        
        [DataMember(Name = "chequeComment", IsRequired = false)]
        public string ChequeComment { get; set; }
    }
}
