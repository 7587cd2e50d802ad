/*
 * Holds the guest and anonymous cheque texts read by the cheque-printing action.
 */
namespace LoyaltyProgramEngine.Actions
{
	public sealed class PrintChequeSettings : IActionConditionSettings
	{
		public string GuestChequeText
		{
			get;
			set;
		}

		public string AnonymousChequeText
		{
			get;
			set;
		}
	}
}
