/*
 * After the schema update, this drops GuestToPosLink.IsReportedToMain if it is present. The first
 * organization settings row is then read in its own transaction. Only when that row uses
 * SyncVisitedGuests does a second transaction add or update an Unconfirmed link for every guest.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using System.Linq;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class FillGuestToPosLinksUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            if (ColumnExists("GuestToPosLink", "IsReportedToMain"))
                DropColumn("GuestToPosLink", "IsReportedToMain");

            var organizationSettings = CurrentSessionManager.CallTransacted(session => Repositories.OrganizationSettings.GetAll(session).FirstOrDefault());
            // When there is no settings row, no links are created.
            if (organizationSettings == null ||
                organizationSettings.PosSyncMode != PosSyncMode.SyncVisitedGuests)
                return;

            CurrentSessionManager.RunTransacted(session =>
            {
                foreach (var guest in Repositories.Guest.GetAll(session))
                {
                    Repositories.GuestToPosLink.AddOrUpdateLink(session, guest, GuestToPosLinkStatus.Unconfirmed);
                }
            });
        }
    }
}
