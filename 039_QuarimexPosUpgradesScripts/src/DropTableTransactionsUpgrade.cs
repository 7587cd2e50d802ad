namespace Quarimex.Pos.Upgrades.Scripts
{
	/// <summary>
	/// Удаляет словарь Transactions, который не успели нормально удалить
	/// в схемах (Update18, Update9)
	/// </summary>
	internal sealed class DropTableTransactionsUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			// The check makes this a no-op where the table is already gone. Dependent foreign keys
			// are removed along with it.
			if (TableExists("Transactions"))
			{
				DropTableWithForeignKeys("Transactions");
			}
		}
	}
}
