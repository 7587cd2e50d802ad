namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class DeleteObsoleteWelcomeBonusColumnsInProgramUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // The welcome bonus left the program; its columns are dropped after the schema update.
            DropColumn("Program", "HasWelcomeBonus");
            DropColumn("Program", "WelcomeBonusSum");
        }
    }
}
