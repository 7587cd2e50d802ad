using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetOrdersExchangeStateUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "v2"; //на версии v1 можно было закешировать данные, произвести обновление и получить ошибку,т.к. логи базы не обновлялись.  

        protected override void UpgradeAfterSchemaUpdated()
        {
            // Export direction: orders are resent to the server.
            ResetExchangeState(OrdersExchange, ExchangeDirection.Export);
        }
    }
}
