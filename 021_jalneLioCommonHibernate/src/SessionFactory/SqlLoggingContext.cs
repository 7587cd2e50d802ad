using System;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    /// <summary>Контекст логирования запроса (момент начала)</summary>
    public class SqlLoggingContext
    {
        /// <summary>Точное время начала выполнения команды</summary>
        public SqlLoggingContext()
        {
            // StartAt is the wall-clock time used for display, and StartTick is a millisecond
            // counter used to measure duration.
            this.StartAt = SystemTime.Now;
            this.StartTick = Environment.TickCount;
        }

        public DateTime StartAt { get; }

        public int StartTick { get; }
    }
}
