/*
 * After the schema update, resets the operational exchange import state and does nothing else.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class ResetOperationalImportedRevisionUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			ResetExchangeState(OperationalExchange, ExchangeDirection.Import);
		}
	}
}
