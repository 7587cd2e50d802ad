using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// The logger DaldeZaLogManager hands out. It passes every call to the logger its factory made
    /// at the last Initialize, so after DaldeZaLogManager.SetLogManager a logger that was handed
    /// out earlier writes through the new manager.
    /// </summary>
    public class ReinitializableLogContainer : ILog
    {
        private readonly Func<ILog> loggerFactory;
        /// <summary>
        /// Volatile so a thread calling after Initialize on another thread sees the new logger
        /// without a lock; a call already running finishes on the old one.
        /// </summary>
        private volatile ILog logger;

        public ReinitializableLogContainer(Func<ILog> loggerFactory)
        {
            this.loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));
        }

        /// <summary>(Re)creates the inner logger; an exception of the factory passes through.</summary>
        public void Initialize()
        {
            logger = loggerFactory();
        }

        /// <summary>
        /// Before the first Initialize every member, the enabled checks too, throws
        /// InvalidOperationException instead of dropping the call.
        /// </summary>
        private ILog Logger => logger ?? throw new InvalidOperationException("Logger is not initialized");

        public void Trace(string message) => Logger.Trace(message);

        public void Trace(string messageTemplate, params object[] propertyValues) => Logger.Trace(messageTemplate, propertyValues);

        public bool IsTraceEnabled => Logger.IsTraceEnabled;

        public void Debug(string message) => Logger.Debug(message);

        public void Debug(string messageTemplate, params object[] propertyValues) => Logger.Debug(messageTemplate, propertyValues);

        public bool IsDebugEnabled => Logger.IsDebugEnabled;

        /// <summary>
        /// Gives this container rather than the inner logger, so later calls still follow a new
        /// Initialize; null when debug is off.
        /// </summary>
        public ILogDebug IfDebug => IsDebugEnabled ? this : null;

        public bool IsInfoEnabled
        {
            get => Logger.IsInfoEnabled;
            // Set on the current inner logger only; this class does not carry the value over to
            // the logger a later Initialize makes.
            set => Logger.IsInfoEnabled = value;
        }

        public void Info(string message) => Logger.Info(message);

        public void Info(string messageTemplate, params object[] propertyValues) => Logger.Info(messageTemplate, propertyValues);

        public ILogInfo IfInfo => IsInfoEnabled ? this : null;

        public void Warn(string message) => Logger.Warn(message);

        public void Warn(string message, Exception exception) => Logger.Warn(message, exception);

        public void Warn(string messageTemplate, params object[] propertyValues) => Logger.Warn(messageTemplate, propertyValues);

        public void Warn(Exception exception, string messageTemplate, params object[] propertyValues) => Logger.Warn(exception, messageTemplate, propertyValues);

        public void Error(string message) => Logger.Error(message);

        public void Error(string message, Exception exception) => Logger.Error(message, exception);

        public void Error(string messageTemplate, params object[] propertyValues) => Logger.Error(messageTemplate, propertyValues);

        public void Error(Exception exception, string messageTemplate, params object[] propertyValues) => Logger.Error(exception, messageTemplate, propertyValues);

        public void Fatal(string message) => Logger.Fatal(message);

        public void Fatal(string message, Exception exception) => Logger.Fatal(message, exception);

        public void Fatal(string messageTemplate, params object[] propertyValues) => Logger.Fatal(messageTemplate, propertyValues);

        public void Fatal(Exception exception, string messageTemplate, params object[] propertyValues) => Logger.Fatal(exception, messageTemplate, propertyValues);

        public IDisposable TryPushProperty(string key, string value) => Logger.TryPushProperty(key, value);
    }
}
