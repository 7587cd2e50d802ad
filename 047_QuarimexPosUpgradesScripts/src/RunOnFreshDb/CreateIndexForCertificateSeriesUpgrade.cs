/*
 * Creates UNQ_CertificateSeries_Name on the Name column of CertificateSeries, and runs on fresh
 * databases too because RunOnFreshDb returns true.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateIndexForCertificateSeriesUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb { get { return true; } }

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndex("UNQ_CertificateSeries_Name", "CertificateSeries", false, true, "Name");
        }
    }
}
