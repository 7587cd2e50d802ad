/*
 * Copies each linked guest's MainServerId into Certificate.MainServerGuestId; the inner join
 * leaves certificates with a null or unmatched GuestId unchanged.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class FillCertificatesMainServerIdUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.ExecuteNativeUpdate("Update c set c.MainServerGuestId = g.MainServerId from Certificate c join Guest g on c.GuestId is not null AND c.GuestId = g.Id");
        }
    }
}
