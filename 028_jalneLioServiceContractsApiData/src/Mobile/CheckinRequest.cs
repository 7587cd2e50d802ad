/*
 * Check-in request for an organization. A required AuthInfo supplies the credentials, while the
 * group, order number or id, table number and short code are optional and read as null when
 * omitted.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "checkinRequest")]
	public sealed class CheckinRequest : OrganizationApiRequest
	{
		/// <summary>
		/// Sent as text here, whereas CheckinResult returns the group id as a Guid.
		/// </summary>
		[DataMember(Name = "groupId", IsRequired = false)]
		public string GroupId { get; set; }

		[DataMember(Name = "orderNumber", IsRequired = false)]
		public int? OrderNumber { get; set; }

		[DataMember(Name = "orderId", IsRequired = false)]
		public string OrderId { get; set; }

		[DataMember(Name = "tableNumber", IsRequired = false)]
		public int? TableNumber { get; set; }

		[DataMember(Name = "shortCode", IsRequired = false)]
		public string ShortCode { get; set; }

		[DataMember(Name = "authInfo", IsRequired = true)]
		public AuthInfo AuthInfo { get; set; }
	}
}
