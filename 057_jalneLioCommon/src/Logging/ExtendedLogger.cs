using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace jalneLio.Common.Logging
{
    public class ExtendedLogger : RequestLogger
    {
        public const int DefaultThresholdCount = 10000;

        private const string MessageAndMethodLogTemplate = "{message} {method}";
        private const string ExecutionTimeAndMessageAndMethodLogTemplate = "{executionTime} {message} {method}";

        protected override string MessageTemplate { get; }
        protected readonly string TemplateForTimeLogger = "{method}";

        protected readonly IList<IDisposable> PushedProperties = new List<IDisposable>();

        protected ExtendedLogger(ILog log, string area, string messageTemplate) : base(log, area)
        {
            MessageTemplate = messageTemplate;
            TryPushTempProperty("area", area);
        }

        public ExtendedLogger(ILog log, string area) : this(log, area, "{message}")
        {
        }

        public void AddField(string fieldName, string value)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
                throw new ArgumentNullException(nameof(fieldName));

            // Braces are removed so a placeholder such as "{orderId}" can be given as the property
            // name "orderId".
            fieldName = fieldName.Replace("{", "").Replace("}", "");
            TryPushTempProperty(fieldName, value);
        }

        public void Debug(string message, [CallerMemberName] string method = null)
        {
            Log.Debug(MessageAndMethodLogTemplate, message, method);
        }

        public void DebugTime(long executionTime, string message, [CallerMemberName] string method = null)
        {
            Log.Debug(ExecutionTimeAndMessageAndMethodLogTemplate, executionTime, message, method);
        }

        public void DebugIntermediateProgress(Stopwatch stopwatch, string messageFormat, int processedCount,
            int totalCount, int thresholdTimeMin = 5, int thresholdCount = DefaultThresholdCount)
        {
            // Uses the minutes component of Elapsed, which wraps at 60. A threshold of 60 or more
            // is never reached.
            var withThresholdTime = stopwatch.Elapsed.Minutes >= thresholdTimeMin;
            // Logs every thresholdCount items and on the last item. Example: 25000 items with a
            // threshold of 10000 log at 10000, 20000 and 25000. A thresholdCount of 0 throws.
            var withThresholdCount = processedCount % thresholdCount == 0 || processedCount == totalCount;

            if (!withThresholdTime && !withThresholdCount)
                return;

            var message = string.Format(messageFormat, processedCount, totalCount);
            // The time threshold wins. It logs a Warn and restarts the stopwatch, so the next
            // warning needs another full threshold.
            if (withThresholdTime)
            {
                Log.Warn($"Execution time has reached or exceeded {thresholdTimeMin} min threshold, {message}");
                stopwatch.Restart();
            }
            else
            {
                Log.Debug(message);
            }
        }

        public void LogForEachProgress<T>(ICollection<T> source, string operationName, string entitiesName, Action<T> action, [CallerMemberName]string method = "")
        {
            // An empty source logs nothing, not even the execution time.
            if (source.Count == 0)
                return;

            var stopwatch = Stopwatch.StartNew();

            var processedCount = 0;
            // The doubled braces leave {0} and {1} for string.Format to fill with the processed
            // and total counts.
            var messageFormat = $"Processed {{0}} {entitiesName} of {{1}} total.";

            // The timed scope covers the whole loop. If the action throws, the loop stops but the
            // scope is still disposed.
            using (LogExecutionTime($"{operationName} {source.Count} {entitiesName}", method))
            {
                foreach (var item in source)
                {
                    action.Invoke(item);
                    DebugIntermediateProgress(stopwatch, messageFormat, ++processedCount, source.Count);
                }
            }

            stopwatch.Stop();
        }

        public void Info(string message, [CallerMemberName] string method = null)
        {
            Log.Info(MessageAndMethodLogTemplate, message, method);
        }

        public void InfoTime(long executionTime, string message, [CallerMemberName] string method = null)
        {
            Log.Info(ExecutionTimeAndMessageAndMethodLogTemplate, executionTime, message, method);
        }

        public void Warn(string message, [CallerMemberName] string method = null)
        {
            Log.Warn(MessageAndMethodLogTemplate, message, method);
        }

        public void Warn(string message, Exception ex, [CallerMemberName] string method = null)
        {
            Log.Warn(ex, MessageAndMethodLogTemplate, message, method);
        }

        public void Error(string message, [CallerMemberName] string method = null)
        {
            Log.Error(MessageAndMethodLogTemplate, message, method);
        }

        public void Error(Exception ex, string message, [CallerMemberName] string method = null)
        {
            Log.Error(ex, MessageAndMethodLogTemplate, message, method);
        }

        /// <summary>
        /// Добавляет в лог только сообщения, что логгировался данный метод.
        /// Использует встроенный счетчик DisposeCountBasedIntervalCollector
        /// с счетчиком из просуммированных счетчиков.
        /// </summary>
        /// <param name="label">то, что будет логгироваться</param>
        /// <param name="method">метод, вызвавший логгирование</param>
        public IDisposable LogExecutionTime(string label, [CallerMemberName] string method = null)
        {
            return Util.LogExecutionTime(Log, label, TemplateForTimeLogger, method);
        }

        /// <summary>
        /// Добавляет в лог только сообщения, что логгировался данный метод.
        /// Использует встроенный счетчик DisposeCountBasedIntervalCollector
        /// с счетчиком из просуммированных счетчиков.
        /// </summary>
        /// <param name="label">то, что будет логгироваться</param>
        /// <param name="method">метод, вызвавший логгирование</param>
        public T LogExecutionTime<T>(string label, Func<T> func, [CallerMemberName] string method = null)
        {
            T result;
            using (Util.LogExecutionTime(Log, label, TemplateForTimeLogger, method))
            {
                // The timing covers only func. The result is returned after the scope closes.
                result = func.Invoke();
            }

            return result;
        }

        /// <summary>
        /// Добавляет в лог только сообщения, что логгировался данный метод.
        /// Использует встроенный счетчик DisposeCountBasedIntervalCollector
        /// с счетчиком из просуммированных счетчиков.
        /// </summary>
        /// <param name="label">то, что будет логгироваться</param>
        /// <param name="method">метод, вызвавший логгирование</param>
        public void LogExecutionTime(string label, Action action, [CallerMemberName] string method = null)
        {
            using (Util.LogExecutionTime(Log, label, TemplateForTimeLogger, method))
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Выводит в лог количество обработанных объектов total в процессе обработки одного объекта, над которым выполняется label
        /// Выводит количество обработанных объектов total и общее время выполнения операции
        /// Имя объекта выводится из атрибута <see cref="DisplayNameAttribute"/> этого объекта.
        /// </summary>
        /// <param name="label"> operationName + " " + total + " " + entitiesName. Например,
        /// labelFormat="Adding to revocation list {0} revoked Ids"</param>
        /// <param name="totalCounter">переменная/объект имеющий атрибут <see cref="DisplayNameAttribute"/>. </param>
        public IDisposable LogExecutionTimeWithTotal(string label, object totalCounter, [CallerMemberName] string method = null)
        {
            return Util.LogExecutionTimeWithTotal(Log, label, TemplateForTimeLogger, totalCounter, method);
        }

        /// <summary>
        /// Выводит в лог операции, превышающие минимальный предел по времени выполнения;
        /// не выводит в лог операции, дольше которых занимает выполнение меньше минимального времени
        /// </summary>
        /// <param name="label">то, что будет логгироваться</param>
        /// <param name="minimalLogTime">минимальный предел по времени, операции дольше которой будут логгированы</param>
        /// <param name="method">метод, вызвавший логгирование</param>
        public IDisposable LogExecutionTimeIfLong(string label, TimeSpan minimalLogTime, [CallerMemberName] string method = null)
        {
            // Operations shorter than minimalLogTime are not logged.
            return Util.LogExecutionTime(Log, label, minimalLogTime, TemplateForTimeLogger, method);
        }
    }
}
