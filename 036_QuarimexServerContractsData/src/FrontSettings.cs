/*
 * Settings data of three decimals: maximum payment percent, required cheque sum and minimum
 * balance for payment.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "frontSettings")]
	public sealed class FrontSettings
	{
		[DataMember(Name = "maxPaymentPercent")]
		public decimal MaxPaymentPercent { get; set; }

		[DataMember(Name = "requiredChequeSum")]
		public decimal RequiredChequeSum { get; set; }

		[DataMember(Name = "minBalanceForPayment")]
		public decimal MinBalanceForPayment { get; set; }
	}
}
