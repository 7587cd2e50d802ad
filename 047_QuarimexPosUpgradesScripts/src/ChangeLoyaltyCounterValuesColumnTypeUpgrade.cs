/*
 * After the schema update, changes GuestLoyaltyCounter.ValuesJson to nvarchar(max) through the
 * inherited ChangeColumn, passing true.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ChangeLoyaltyCounterValuesColumnTypeUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            ChangeColumn("GuestLoyaltyCounter", "ValuesJson", "nvarchar(max)", true);	        
        }
    }
}
