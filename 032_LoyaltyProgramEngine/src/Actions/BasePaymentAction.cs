/*
 * Empty base that binds payment actions to PaymentActionSettings.
 */
namespace LoyaltyProgramEngine.Actions
{
	public abstract class BasePaymentAction : BaseAction<PaymentActionSettings>
	{
	}
}
