/*
 * Before the schema update, drops UNQ_Guest_Phone and creates IDX_Guest_Phone on Guest.Phone in
 * one transaction. Each step first checks the current index list, so a rerun drops nothing missing
 * and creates nothing twice.
 */
using Quarimex.Pos.Upgrades;
using System;
using System.Linq;
using jalneLio.Common.Domain;
using NHibernate;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class MarkGuestPhoneAsNullableUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        protected override void UpgradeBeforeSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                var indexes = GetIndexesIncludingColumn("Guest", "Phone").ToList();
                // Names are compared case-insensitively. SingleOrDefault throws if two indexes
                // with the same name include Phone.
                if (indexes.SingleOrDefault(c => c.Name.Equals("UNQ_Guest_Phone", StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    DropIndex("UNQ_Guest_Phone", "Guest");
                }
                if (indexes.SingleOrDefault(c => c.Name.Equals("IDX_Guest_Phone", StringComparison.InvariantCultureIgnoreCase)) == null)
                {
                    CreateIndex("IDX_Guest_Phone", "Guest", false, false, "Phone");
                }
            });
        }
    }
}
