/*
 * After the schema update, drops the Series column from the Certificate table through the base
 * DropColumn helper.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DeleteObsoleteSeriesColumnInCertificateUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      this.DropColumn("Certificate", "Series");
    }
  }
}
