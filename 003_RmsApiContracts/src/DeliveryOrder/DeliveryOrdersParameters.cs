/*
 * Query parameters for fetching delivery orders. Adds an optional list of status strings, which
 * stays null when absent, to the inherited date range and terminal.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryOrdersParameters : BaseDeliveryOrdersParameters
    {
        [DataMember(IsRequired = false, Name = "deliveryStatus")]
        public List<string> DeliveryStatus { get; set; }
    }
}
