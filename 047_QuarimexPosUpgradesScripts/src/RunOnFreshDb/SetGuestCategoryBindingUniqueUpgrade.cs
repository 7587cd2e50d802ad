/*
 * Adds a unique constraint on GuestCategoryBinding over GuestId and GuestCategoryId when a strict
 * metadata check finds none, on fresh databases as well.
 */
using NHibernate;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Exceptions;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class SetGuestCategoryBindingUniqueUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            // The flag is set inside the transaction lambda and read after it returns, so
            // CreateUnique runs outside that transaction.
            bool needToCreateIndex = false;
            CurrentSessionManager.RunTransacted(session =>
            {
                if (!MetaTablesHelper.UniqueConstraintExistsStrict(session, "GuestCategoryBinding", "GuestId", "GuestCategoryId"))
                {
                    needToCreateIndex = true;
                }
            });
            if (needToCreateIndex)
            {
                CreateUnique("GuestCategoryBinding", "GuestId", "GuestCategoryId");
            }
        }
    }
}
