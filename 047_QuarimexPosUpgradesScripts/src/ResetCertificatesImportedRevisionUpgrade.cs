/*
 * Resets the import state of the certificate exchange after the schema update, through the base
 * ResetExchangeState helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class ResetCertificatesImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(CertificateExchange, ExchangeDirection.Import);
        }
    }
}
