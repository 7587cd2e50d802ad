/*
 * Hands out ILog instances that wrap log4net loggers. The name overload picks the log4net
 * repository of the assembly that called it.
 */
using System;
using System.Reflection;
using log4net;

namespace jalneLio.Common.Logging.Log4Net
{
    public class Log4NetLogManagerWrapper : ILogManager
    {
        public ILog GetLogger(Type type) =>
            new Log4NetLogWrapper(LogManager.GetLogger(type));

        public ILog GetLogger(string name) =>
            new Log4NetLogWrapper(LogManager.GetLogger(Assembly.GetCallingAssembly(), name));
    }
}
