/*
 * Fans one logger request out to several log managers: each GetLogger overload asks every manager,
 * in list order, for its logger under the same type or name and wraps the collected loggers in one
 * LogContainer.
 */
using System.Collections.Generic;

namespace jalneLio.Common.Logging
{
    public class CombinedLogManager : ILogManager
    {
        internal readonly IList<ILogManager> LogManagers;

        public CombinedLogManager(IList<ILogManager> logManagers)
        {
            // The caller's list itself is stored, not a copy, so managers added to it later are
            // included in loggers created afterwards.
            this.LogManagers = logManagers;
        }

        public ILog GetLogger(System.Type type)
        {
            IList<ILog> list = new List<ILog>();
            foreach (var logManager in LogManagers)
                list.Add(logManager.GetLogger(type));

            return new LogContainer(list);
        }

        public ILog GetLogger(string name)
        {
            IList<ILog> list = new List<ILog>();
            foreach (var logManager in LogManagers)
                list.Add(logManager.GetLogger(name));

            return new LogContainer(list);
        }
    }
}
