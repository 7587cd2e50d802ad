/*
 * Partial description of a delivery: id, status, problem, date string, revision and route
 * position, without address, customer or items.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class UpdateDeliveryOrderDto
	{
		/// <summary>
		/// Takes a plain int route index, so a caller must supply a position and cannot pass null
		/// here.
		/// </summary>
		public UpdateDeliveryOrderDto(string deliveryDate, Guid deliveryId, string deliveryStatus, int indexInCourierRoute, int revision, DeliveryProblemDto problem)
		{
			DeliveryDate = deliveryDate;
			DeliveryId = deliveryId;
			DeliveryStatus = deliveryStatus;
			IndexInCourierRoute = indexInCourierRoute;
			Revision = revision;
			Problem = problem;
		}

		[DataMember(Name = "deliveryId")]
		public Guid DeliveryId { get; private set; }

		[DataMember(Name = "problem")]
		public DeliveryProblemDto Problem { get; private set; }

		[DataMember(Name = "deliveryStatus")]
		public string DeliveryStatus { get; private set; }

		[DataMember(Name = "deliveryDate", IsRequired = false)]
		public string DeliveryDate { get; private set; }

		[DataMember(Name = "revision")]
		public int Revision { get; private set; }

		/// <summary>
		/// Non-nullable, so a payload missing it reads as 0, which looks the same as a real
		/// position 0.
		/// </summary>
		[DataMember(Name = "indexInCourierRoute")]
		public int IndexInCourierRoute { get; private set; }
	}
}
