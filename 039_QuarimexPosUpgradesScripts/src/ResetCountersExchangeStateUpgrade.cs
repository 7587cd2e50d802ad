/*
 * After the schema update, resets the operational exchange import state.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class ResetCountersExchangeStateUpgrade : AbstractPosUpgradeScript
	{
		/// <summary>
		/// Appends v2 to the inherited Code.
		/// </summary>
		public override string Code
		{
			get { return base.Code + "v2"; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			ResetExchangeState(OperationalExchange, ExchangeDirection.Import);
		}
	}
}
