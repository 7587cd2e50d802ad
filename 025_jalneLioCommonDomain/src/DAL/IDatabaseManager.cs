/*
 * Declares one operation that upgrades the database.
 */
using System.Diagnostics.CodeAnalysis;

namespace jalneLio.Common.Domain.DAL
{
	public interface IDatabaseManager
	{
		void UpgradeDataBase();
	}
}
