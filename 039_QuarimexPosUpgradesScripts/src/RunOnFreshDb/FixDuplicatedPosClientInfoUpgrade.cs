/*
 * Also runs on fresh databases: removes duplicate PosClientInfo rows per TerminalId in one
 * transaction, then adds a unique TerminalId index, which leftover duplicates would block.
 */
using System;
using System.Linq;

using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.Dal;

using NHibernate.Util;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class FixDuplicatedPosClientInfoUpgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb
		{
			get { return true; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			CurrentSessionManager.RunTransacted((session) =>
				{
					var duplicatedClientInfos = Repositories.PosClientInfo.GetAll(session)
						.ToList()
						.GroupBy(x => x.TerminalId)
						.Where(gr => gr.Count() > 1);

					foreach(var ed in duplicatedClientInfos)
					{
						// Keeps the first record of each group in GetAll order and removes the
						// rest, so three rows for one terminal leave one.
						ed.Skip(1).ForEach((terminal) => Repositories.PosClientInfo.Remove(session, terminal));
					}
				});

			CreateIndex("UNQ_PosClientInfo_TerminalId", "PosClientInfo",
				isUnique: true, isClustered: false, columns: new[] { "TerminalId" });
		}
	}
}
