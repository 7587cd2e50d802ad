/*
 * Copies each guest's MainServerId onto the MainServerGuestId of every certificate that references
 * that guest, after the schema update.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript]
    internal sealed class FillCertificatesMainServerIdUpgrade : AbstractPosUpgradeScript
    {
        
        protected override void UpgradeAfterSchemaUpdated()
        {
            // The inner join leaves certificates without a GuestId or without a matching guest row
            // unchanged.
            CurrentSessionManager.ExecuteNativeUpdate("Update c set c.MainServerGuestId = g.MainServerId from Certificate c join Guest g on c.GuestId is not null AND c.GuestId = g.Id");
        }
    }
}
