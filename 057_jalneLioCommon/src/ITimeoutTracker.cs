using System;

namespace jalneLio.Common
{
    public interface ITimeoutTracker
    {
        TimeSpan FullTimeout { get; }
        /// <summary>
        /// The portion of FullTimeout still remaining. ThrowIfTimeOver throws a TimeoutException
        /// once it has run out.
        /// </summary>
        TimeSpan LeftTimeout { get; }

        /// <exception cref="TimeoutException">Throws if a timeout is over</exception>
        void ThrowIfTimeOver();
    }
}
