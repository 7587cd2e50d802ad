/*
 * Flags itself to run on fresh databases and overrides no upgrade step.
 */
namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class CreateIndexesForGuestCategoryMasksUpgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb
		{
			get { return true; }
		}
	}
}
