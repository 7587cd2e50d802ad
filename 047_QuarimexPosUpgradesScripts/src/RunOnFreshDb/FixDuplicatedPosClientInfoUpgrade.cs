/*
 * Removes PosClientInfo rows that share a TerminalId with an earlier row, keeping one per
 * terminal, then creates UNQ_PosClientInfo_TerminalId on TerminalId. It runs on fresh databases as
 * well.
 */
using System.Linq;
using NHibernate;
using NHibernate.Util;
using jalneLio.Common.DBManagement;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class FixDuplicatedPosClientInfoUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                // All rows are loaded and grouped in memory, so three rows for one terminal keep
                // the first in enumeration order and remove the other two.
                var duplicated = Repositories.PosClientInfo.GetAll(session).ToList().GroupBy(x => x.TerminalId).Where(gr => gr.Count() > 1);
                //оставляем первый объект из пары, чтоб при двойной синхронизации не создавались 2 объекта
                duplicated.ForEach(dupl => dupl.Skip(1).ForEach(terminal =>
               {
                   Repositories.PosClientInfo.Remove(session, terminal);
               }));
            });

            // Runs after the removal transaction, so the duplicates are already gone when the
            // index is built.
            CreateIndex("UNQ_PosClientInfo_TerminalId", "PosClientInfo", false, true, "TerminalId");
        }
    }
}
