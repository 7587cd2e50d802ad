/*
 * Moves magnet cards from guests flagged IsDirty to the guest found by the same MainServerId, all
 * in one transaction. Each dirty guest's cards are queried separately. Guests with no cards, no
 * MainServerId or no matching guest keep their cards, and the dirty guest record itself is not
 * changed.
 */
using System.Linq;
using Quarimex.Pos.Domain.BO;
using NHibernate;
using NHibernate.Linq;

namespace Quarimex.Pos.Upgrades.Scripts {
    internal sealed class FixDirtyMagnetCardsUpgrade : AbstractPosUpgradeScript {
        protected override void UpgradeAfterSchemaUpdated() {
            CurrentSessionManager.RunTransacted(session => {
                var dirtyGuests = session.Query<Guest>().Where(g => g.IsDirty).ToList();
                foreach (var dirtyGuest in dirtyGuests) {
                    var guestMagnetCards = session.Query<MagnetCard>().Where(mc => mc.Guest.Id == dirtyGuest.Id).ToList();

                    if (guestMagnetCards.Any()) {
                        if (dirtyGuest.MainServerId.HasValue) {
                            var trueGuest = Domain.Repositories.Guest.TryGetByMainServerId(session, dirtyGuest.MainServerId.Value);
                            if (trueGuest != null) {
                                foreach (var guestMagnetCard in guestMagnetCards) {
                                    guestMagnetCard.Guest = trueGuest;
                                    // Each card is updated through the repository in the shared
                                    // session, so all reassignments commit or roll back together.
                                    Domain.Repositories.MagnetCard.Update(session, guestMagnetCard);
                                }
                            }
                        }
                    }
                }
            });
        }
    }
}
