/*
 * Empty base that ties cheque-printing actions to PrintChequeSettings.
 */
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	public abstract class BasePrintChequeAction : BaseAction<PrintChequeSettings>
	{
	}
}
