/*
 * Writes non-empty SQL commands with their parameter names and values to a debug log, but only
 * while the current thread holds an enabled context in SqlLoggingMode.Context; other threads are
 * unaffected. The context also chooses the target log and decides whether select statements are
 * kept.
 */
using System;
using System.Data;
using System.Text;
using jalneLio.Common.Logging;
using jalneLio.Common.Hibernate.SessionFactory;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    /// <summary>Логгер полных запросов в MS SQL</summary>
    public class FullSqlLogger : IAdjustCommandListener
    {
        private readonly ILog commonLog = DaldeZaLogManager.GetLogger(typeof(FullSqlLogger));
        private readonly ILog separatedLog = DaldeZaLogManager.GetFullSqlLogger();

        public void OnAdjustCommand(IDbCommand command)
        {
            var context = SqlLoggingMode.Context.Value;
            if(context == null)
                return;
            if(!context.Enabled)
                return;
            if(command.CommandText.IsNullOrEmpty())
                return;

            // Both leading whitespace and case are ignored, so "  SELECT ..." is skipped unless
            // LogEverything is set; commands starting with any other word always pass.
            if(!context.LogEverything && command.CommandText.TrimStart().StartsWith("select", StringComparison.InvariantCultureIgnoreCase))
                return;

            var logString = new StringBuilder();
            foreach(IDataParameter parameter in command.Parameters)
            {
                logString.Append(string.Format("{0} = {1}, ", parameter.ParameterName, parameter.Value));
            }

            var targetLog = context.LogInCommonLog ? commonLog : separatedLog;
            targetLog.Debug(string.Format("FullSqlLogging[{0}]: {1}\r\n{2}", context.OrganizationId, command.CommandText, logString));
        }
    }
}
