/*
 * Extends the log manager contract with one method that adds a configuration described by a
 * LogsPathInfo value.
 */
namespace jalneLio.Common.Logging
{
    public interface IConfigurableLogManager : ILogManager
    {
        void AddConfiguration(LogsPathInfo pathInfo);
    }
}
