/*
 * After the schema update, drops BonusBalance.LastProcessedOrderDate if present; the operational
 * import state is reset only when that drop actually happens.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class DropColumnBonusBalanceLastProcessedOrderDateUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			if (ColumnExists("BonusBalance", "LastProcessedOrderDate"))
			{
				DropColumn("BonusBalance", "LastProcessedOrderDate");

				ResetExchangeState(OperationalExchange, ExchangeDirection.Import);
			}
		}
	}
}
