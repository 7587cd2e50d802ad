/*
 * Online limit strategy that keeps the payment settings and requires a balance check unless those
 * settings allow a negative balance.
 */
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.Payment
{
	internal sealed class OnlineLimitStrategy : BaseLimitStrategy
	{
		public OnlineLimitStrategy(IPaymentActionSettings paymentSettings, IPaymentLimitCalculator calculator,
			ICounterContext counterContext) : base(calculator, counterContext)
		{
			PaymentSettings = paymentSettings;
		}

		public override bool IsNeedCheckBalance => !PaymentSettings.AllowMinusBalance;
	}
}
