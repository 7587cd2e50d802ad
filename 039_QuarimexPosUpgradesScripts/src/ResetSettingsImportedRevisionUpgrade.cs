/*
 * Resets the settings exchange import state after the schema update.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class ResetSettingsImportedRevisionUpgrade : AbstractPosUpgradeScript
	{
		/// <summary>
		/// Code is a fixed string, not built from base.Code.
		/// </summary>
		public override string Code
		{
			get { return "ResetSettingsImportedRevisionUpgrade6"; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
		}
	}
}
