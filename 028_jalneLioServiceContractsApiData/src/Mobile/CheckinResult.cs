/*
 * Answer to a check-in: the order and group ids plus the payments, program results, future refills
 * and discounts that apply. The constructor stores the given arrays by reference, so later changes
 * to those arrays show through this object.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "checkinResult")]
	public sealed class CheckinResult
	{
		public CheckinResult(Guid orderId, AvailablePayment[] availablePayments, ProgramResult[] programResults, FutureRefill[] futureRefills, Discount[] discounts,
			Guid groupId)
		{
			OrderId = orderId;
			AvailablePayments = availablePayments;
			ProgramResults = programResults;
			FutureRefills = futureRefills;
			Discounts = discounts;
			GroupId = groupId;
		}

		[DataMember(Name = "groupId", IsRequired = true)]
		public Guid GroupId { get; set; }

		[DataMember(Name = "orderId", IsRequired = true)]
		public Guid OrderId { get; set; }

		[DataMember(Name = "availablePayments", IsRequired = true)]
		public AvailablePayment[] AvailablePayments { get; set; }

		[DataMember(Name = "programResults", IsRequired = true)]
		public ProgramResult[] ProgramResults { get; set; }

		[DataMember(Name = "futureRefills", IsRequired = true)]
		public FutureRefill[] FutureRefills { get; set; }

		/// <summary>
		/// The only member that may be missing from a payload; all the others are required.
		/// </summary>
		[DataMember(Name = "discounts", IsRequired = false)]
		public Discount[] Discounts { get; set; }
	}
}
