/*
 * Resets the export state, not the import state, of OrdersExchange; its Code is the base Code with
 * v2 appended.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetOrdersExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => $"{base.Code}v2";

        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(OrdersExchange, ExchangeDirection.Export);
        }
    }
}
