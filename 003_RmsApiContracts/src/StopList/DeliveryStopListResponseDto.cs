/*
 * Wraps a required list of flat DeliveryStopListItem records under items, instead of the grouping
 * used by DeliveryStopListResponse.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;

namespace RmsApi.Contracts.StopList
{
    [DataContract]
    public class DeliveryStopListResponseDto
    {
        [DataMember(Name = "items", IsRequired = true)]
        public List<DeliveryStopListItem> Items { get; set; }
    }
}
