/*
 * After the schema update, deletes ExchangeState rows whose dtype is 'BB'. It does nothing if the
 * ExchangeState.dtype column does not exist.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class DeleteObsoleteExchangeStateUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      if (!this.ColumnExists("ExchangeState", "dtype"))
      {
        return;
      }

      this.CurrentSessionManager.ExecuteNativeUpdate("DELETE FROM ExchangeState WHERE dtype = 'BB'");
    }
  }
}
