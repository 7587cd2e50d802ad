/*
 * Mutable partial delivery update: id, problem, status, optional date string, revision and route
 * position.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class UpdateDeliveryOrderDto
	{
		[DataMember(Name = "deliveryId")]
		public Guid DeliveryId { get; set; }

		[DataMember(Name = "problem")]
		public DeliveryProblemDto Problem { get; set; }

		[DataMember(Name = "deliveryStatus")]
		public string DeliveryStatus { get; set; }

		[DataMember(Name = "deliveryDate", IsRequired = false)]	
		public string DeliveryDate { get; set; }

		[DataMember(Name = "revision")]
		public int Revision { get; set; }

		/// <summary>
		/// Plain int, so an absent value reads as 0, the same as the first position.
		/// </summary>
		[DataMember(Name = "indexInCourierRoute")]
		public int IndexInCourierRoute { get; set; }
	}
}
