/*
 * Manual condition entry with an id, a caption and two flags: whether the discount is dynamic and
 * whether it can be applied on the cashier screen.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class ManualConditionInfo
	{
		public ManualConditionInfo(Guid id, string caption, bool isDynamicDiscount, bool isApplicableOnCashierScreen)
		{
			Id = id;
			// Only the caption is null-checked; a null caption throws ArgumentNullException.
			Caption = caption ?? throw new ArgumentNullException(nameof(caption));
			IsDynamicDiscount = isDynamicDiscount;
			IsApplicableOnCashierScreen = isApplicableOnCashierScreen;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "caption")]
		public string Caption { get; private set; }

		[DataMember(Name = "isDynamicDiscount")]
		public bool IsDynamicDiscount { get; private set; }

		[DataMember(Name = "isApplicableOnCashierScreen")]
		public bool IsApplicableOnCashierScreen { get; private set; }
	}
}
