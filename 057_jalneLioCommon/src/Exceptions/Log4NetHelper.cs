/*
 * Changes the level of a named log4net logger at run time and returns the previous level, so
 * callers can restore it afterwards.
 */
using System.Reflection;

using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace jalneLio.Common.Exceptions
{
    public static class Log4NetHelper
    {
        public static Level SetLevel(string loggerName, string levelName)
        {
            // The repository is resolved from the assembly that calls SetLevel. The cast assumes
            // the repository is a log4net Hierarchy whose loggers are Logger instances.
            var repoLogger = (Logger)LogManager.GetLogger(Assembly.GetCallingAssembly(), loggerName).Logger;
            // This may be null when the logger inherits its level. Passing that null to the Level
            // overload restores inheritance.
            var previousLevel = repoLogger.Level;
            // A name missing from LevelMap gives null, which clears the level so the logger
            // inherits from its parent.
            repoLogger.Level = repoLogger.Hierarchy.LevelMap[levelName];

            return previousLevel;
        }

        public static Level SetLevel(string loggerName, Level level)
        {
            var repoLogger = (Logger)LogManager.GetLogger(Assembly.GetCallingAssembly(), loggerName).Logger;
            var previousLevel = repoLogger.Level;
            repoLogger.Level = level;

            return previousLevel;
        }
    }
}
