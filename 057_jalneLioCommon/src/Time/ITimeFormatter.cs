using System;

namespace jalneLio.Common.Time
{
    /// <summary>
    /// Brings times to the precision a database vendor stores, and gives that vendor's bounds
    /// (see <see cref="PostgreSpecificTimeFormatter"/>). SystemTime passes every time through it.
    /// </summary>
    public interface ITimeFormatter
    {
        DateTimeOffset Format(DateTimeOffset dateTime);

        DateTime Format(DateTime dateTime);

        DateTimeOffset MaxValue { get; }

        DateTimeOffset MinValue { get; }
    }
}
