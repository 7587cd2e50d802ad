/*
 * Wraps the list of DeliveryTerminal records under the required deliveryTerminals member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryTerminals
{
    [DataContract]
    public class DeliveryTerminalsResponse
    {
        [DataMember(Name = "deliveryTerminals", IsRequired = true)]
        public List<DeliveryTerminal> DeliveryTerminals { get; set; }
    }
}
