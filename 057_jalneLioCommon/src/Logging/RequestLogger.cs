using System;
using System.Collections.Generic;
using System.Globalization;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Base of the loggers that write one kind of request entry with their own message template
    /// under an area. Properties pushed with TryPushTempProperty are taken off again on Dispose.
    /// </summary>
    public abstract class RequestLogger : IDisposable
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private readonly string area;
        private readonly List<IDisposable> tempProperties = new List<IDisposable>();

        protected RequestLogger(ILog log)
        {
            Log = log ?? throw new ArgumentNullException(nameof(log));
        }

        protected RequestLogger(ILog log, string area) : this(log)
        {
            this.area = area;
        }

        protected ILog Log { get; }

        protected virtual string Area => area;

        protected abstract string MessageTemplate { get; }

        /// <summary>Invariant "yyyy-MM-dd HH:mm:ss.fff", e.g. 2024-03-01 09:05:07.042.</summary>
        public static string GetFormattedDate(DateTime date)
        {
            return date.ToString(DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Pushes the property on the log until Dispose; a log that does not take properties
        /// (TryPushProperty gives null) is left as it is.
        /// </summary>
        protected void TryPushTempProperty(string key, string value)
        {
            var pushed = Log.TryPushProperty(key, value);
            if (pushed != null)
                tempProperties.Add(pushed);
        }

        public virtual void Dispose()
        {
            // Taken off in reverse order, as they were pushed.
            for (var i = tempProperties.Count - 1; i >= 0; i--)
                tempProperties[i].Dispose();
            tempProperties.Clear();
        }
    }
}
