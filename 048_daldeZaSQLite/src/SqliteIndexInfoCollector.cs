using jalneLio.Common;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using System.Collections.Generic;

namespace daldeZa.SQLite
{
    public class SqliteIndexInfoCollector : BaseIndexInfoCollector
    {
        /// <summary>
        /// Не требуется реализовать так как индексы дефрагментируются
        /// автоматически
        /// </summary>
        protected override void SaveIndexesInfo(ISessionManager sessionManager, IList<DbIndexInfo> indexes)
        {
        }
    }
}
