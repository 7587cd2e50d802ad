/*
 * Also runs on fresh databases: creates the unique non-clustered index UNQ_CertificateSeries_Name,
 * so no two certificate series can share a Name.
 */
namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class CreateIndexForCertificateSeriesUpgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb
		{
			get { return true; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			CreateIndex("UNQ_CertificateSeries_Name", "CertificateSeries",
				isUnique: true, isClustered: false, columns: new[] { "Name" });
		}
	}
}
