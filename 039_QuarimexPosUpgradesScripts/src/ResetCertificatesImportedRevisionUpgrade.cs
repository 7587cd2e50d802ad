/*
 * Resets the import state of CertificateExchange after the schema update through the shared
 * ResetExchangeState helper.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ResetCertificatesImportedRevisionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ResetExchangeState(CertificateExchange, ExchangeDirection.Import);
        }
    }
}
