using System;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Sets the level of one log4net logger (e.g. "NHibernate.SQL" to "DEBUG") until disposed, then
    /// puts the previous level back.
    /// </summary>
    public sealed class TemporaryLogLevelChanger : IDisposable
    {
        private readonly Logger logger;
        private readonly Level previousLevel;

        public TemporaryLogLevelChanger(string loggerName, string levelName)
        {
            logger = (Logger)log4net.LogManager.GetLogger(typeof(TemporaryLogLevelChanger).Assembly, loggerName).Logger;
            previousLevel = logger.Level;
            logger.Level = logger.Hierarchy.LevelMap[levelName] ?? previousLevel;
        }

        public void Dispose()
        {
            logger.Level = previousLevel;
        }
    }
}
