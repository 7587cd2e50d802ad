/*
 * Sealed payment line of a delivery: a sum, its payment type and a flag telling whether it was
 * processed externally, all three required in the contract.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public sealed class DeliveryPaymentItem
	{
		public DeliveryPaymentItem(bool isProcessedExternally, PaymentType paymentType, decimal sum)
		{
			IsProcessedExternally = isProcessedExternally;
			PaymentType = paymentType;
			Sum = sum;
		}

		/// <summary>
		/// Decimal, so a value such as 150.75 keeps its exact cents.
		/// </summary>
		[DataMember(Name = "sum", IsRequired = true)]
		public decimal Sum { get; private set; }

		[DataMember(Name = "paymentType", IsRequired = true)]
		public PaymentType PaymentType { get; private set; }

		[DataMember(Name = "isProcessedExternally", IsRequired = true)]
		public bool IsProcessedExternally { get; private set; }
	}
}
