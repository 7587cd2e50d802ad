/*
 * Base for collectors of index information. Its Run returns an empty list unless overridden, and a
 * helper stores the results as RebuildIndexInfo rows. Saving stamps every row with one timestamp
 * read before the save and writes them all in a single transaction inside the bulk wrapper, timed
 * and logged under the DbMaintenance area.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using jalneLio.Common.Hibernate;


namespace jalneLio.Common.DBManagement {

	public abstract class BaseIndexInfoCollector : IIndexInfoCollector {
        private const string LogArea = "DbMaintenance";

	    private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(BaseIndexInfoCollector), LogArea);


        public virtual IList<DbIndexInfo> Run(ISessionManager sessionManager)
        {
            return new List<DbIndexInfo>();
		}


        protected virtual void SaveIndexesInfo(ISessionManager sessionManager, IList<DbIndexInfo> indexes)
        {
            var rebuildTime = SystemTime.Now;
            using (var log = CreateLog())
            {
                using (log.LogExecutionTime(string.Format("Saving fragmentation index infos ({0} entries)", indexes.Count),
                    "SaveIndexesInfo"))
                {
                    sessionManager.RunTransacted(session =>
                    {
                        using (HibernateUtil.GetBulkWrapper(session))
                        {
                            foreach (var index in indexes)
                            {
                                session.Save(new RebuildIndexInfo(index, rebuildTime));
                            }
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Each call wraps the shared static logger in a new ExtendedLogger, which callers dispose.
        /// </summary>
        protected ExtendedLogger CreateLog() {
            return new ExtendedLogger(Log, LogArea);
        }
	}
}
