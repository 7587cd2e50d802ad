/*
 * Supplies the current time and DateTimeOffset bounds, with the clock replaceable through
 * SetProvider and every reading adjustable through an ITimeFormatter. Each read takes the custom
 * provider's value, or DateTimeOffset.Now, and passes it through the formatter when one exists.
 * The formatter is resolved lazily from the service locator and cached under a lock, or set
 * directly by SetFormatter.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using CommonServiceLocator;
using jalneLio.Common.Logging;
using jalneLio.Common.Time;

namespace jalneLio.Common
{
    public static class SystemTime
    {
        private static readonly object LockObject = new object();

        private static ITimeFormatter timeFormatter;
        private static bool isFormatterSet;

        private static ITimeFormatter TimeFormatter
        {
            get
            {
                // Once set, the cached formatter is returned without locking, even when it is
                // null. While the locator has no provider, nothing is cached and resolution is
                // retried on the next read.
                if (isFormatterSet)
                    return timeFormatter;

                try
                {
                    lock (LockObject)
                    {
                        if (timeFormatter == null && !isFormatterSet && ServiceLocator.IsLocationProviderSet)
                        {
                            timeFormatter = ServiceLocator.Current.GetAllInstances<ITimeFormatter>().FirstOrDefault();
                            isFormatterSet = true;
                        }
                    }

                    return timeFormatter;
                }
                catch (Exception e)
                {
                    try
                    {
                        DaldeZaLogManager.GetLogger(typeof(SystemTime)).Error("Failed to get ITimeFormatter", e);
                    }
                    catch
                    {
                    }

                    return null;
                }
            }
        }

        public static DateTimeOffset NowOffset => GetProviderTime();

        public static DateTimeOffset UtcNowOffset => GetProviderTime().ToUniversalTime();
        public static DateTime      Now          => GetProviderTime().LocalDateTime;
        public static DateTime      UtcNow       => GetProviderTime().UtcDateTime;

        public static DateTimeOffset MaxValueOffset => TimeFormatter?.MaxValue ?? DateTimeOffset.MaxValue;
        public static DateTimeOffset MinValueOffset => TimeFormatter?.MinValue ?? DateTimeOffset.MinValue;
        public static DateTime       MaxValue       => DateTime.MaxValue;
        public static DateTime       MinValue       => DateTime.MinValue;

        private static Func<DateTimeOffset> customProvider;

        public static void ResetProvider()
        {
            if (customProvider != null)
                Interlocked.Exchange(ref customProvider, null);
        }

        public static void SetProvider(Func<DateTimeOffset> p)
        {
            Interlocked.Exchange(ref customProvider, p);
        }

        internal static void SetFormatter(ITimeFormatter formatter)
        {
            lock (LockObject)
            {
                timeFormatter = formatter;
                // The formatter is marked as set even when it is null, which stops later locator
                // lookups.
                isFormatterSet = true;
            }
        }

        internal static void ResetFormatter()
        {
            SetFormatter(ServiceLocator.Current.GetAllInstances<ITimeFormatter>().FirstOrDefault());
        }

        private static DateTimeOffset Format(DateTimeOffset dateTimeOffset) => TimeFormatter?.Format(dateTimeOffset) ?? dateTimeOffset;

        /// <summary>
        /// The custom provider is used first, otherwise local DateTimeOffset.Now, and then the
        /// formatter is applied. Now, UtcNow and their Offset forms all derive from this one
        /// reading.
        /// </summary>
        private static DateTimeOffset GetProviderTime() => Format(customProvider?.Invoke() ?? DateTimeOffset.Now);
    }
}
