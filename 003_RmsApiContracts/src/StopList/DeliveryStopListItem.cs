/*
 * One stop-list entry as a flat record: a required CRM id string, product Guid and decimal
 * balance, plus an optional delivery terminal Guid.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;

namespace RmsApi.Contracts.StopList
{
    [DataContract]
    public class DeliveryStopListItem
    {
        [DataMember(Name = "crmId", IsRequired = true)]
        public String CrmId { get; set; }

        [DataMember(Name = "productId", IsRequired = true)]
        public Guid ProductId { get; set; }

        [DataMember(Name = "balance", IsRequired = true)]
        public decimal Balance { get; set; }

        /// <summary>
        /// Nullable, so an entry can carry no terminal.
        /// </summary>
        [DataMember(Name = "deliveryTerminalId", IsRequired = false)]
        public Guid? DeliveryTerminalId { get; set; }
    }
}
