/*
 * Wraps DeliveryTerminalInfo records under the same required deliveryTerminals member name as
 * DeliveryTerminalsResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryTerminals
{
    [DataContract]
    public class DeliveryTerminalsResponseDto
    {
        [DataMember(Name = "deliveryTerminals", IsRequired = true)]
        public List<DeliveryTerminalInfo> DeliveryTerminals { get; set; }
    }
}
