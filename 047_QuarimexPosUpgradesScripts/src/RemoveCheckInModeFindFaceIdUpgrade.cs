/*
 * Clears the flag with value 4 from GuestsCheckinMode on every OrganizationSettings row that has
 * it set. The work runs in one transaction, and each changed row is saved through the repository.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.DBManagement;
using NHibernate;
using System.Linq;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class RemoveCheckInModeFindFaceIdUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            const int findFaceIdBit = 4;

            CurrentSessionManager.RunTransacted(session =>
            {
                // Only rows that already have the bit set are loaded, so the XOR below always
                // clears the bit and never sets it; for example, mode 5 becomes 1.
                var orgSettings = session.Query<OrganizationSettings>()
                    .Where(s => (int) (s.GuestsCheckinMode & (GuestsCheckinMode) findFaceIdBit) != 0)
                    .ToList();
                foreach (var os in orgSettings)
                {
                    os.GuestsCheckinMode = os.GuestsCheckinMode ^ (GuestsCheckinMode)findFaceIdBit; // в новой версии FindFaceId == 4
                    Repositories.OrganizationSettings.Update(session, os);
                }
            });
        }
    }
}
