/*
 * Clears flag bit 4 of GuestsCheckinMode in every OrganizationSettings row that has it, saving
 * each row within one transaction.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using System.Linq;
using NHibernate.Linq;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class RemoveCheckInModeFindFaceIdUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            const int findFaceIdBit = 4;
            CurrentSessionManager.RunTransacted(session =>
            {
                // The bit test is part of the query, so only rows that have the flag are loaded.
                var organizationsSettings = session.Query<OrganizationSettings>().Where(s => ((byte)s.GuestsCheckinMode & findFaceIdBit) != 0).ToList();
                foreach (var orgSettings in organizationsSettings)
                {
                    // XOR toggles the bit, which clears it because every loaded row has it set;
                    // for example, mode 6 becomes 2.
                    orgSettings.GuestsCheckinMode ^= (GuestsCheckinMode)findFaceIdBit;
                    Repositories.OrganizationSettings.Update(session, orgSettings);
                }
            });
        }
    }
}
