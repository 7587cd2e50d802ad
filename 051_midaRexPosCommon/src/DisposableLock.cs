/*
 * Holds a Monitor lock on the given object from construction until Dispose, so it can guard a
 * using block. Dispose releases the lock only if the calling thread holds it.
 */
using System;
using System.Threading;

namespace midaRex.Pos.Common
{
    /// <summary>
    /// Блокировка объекта в блоке using
    /// </summary>
    public class DisposableLock : IDisposable
    {
        private readonly object lockObject;

        public DisposableLock(object lockObject)
        {
            this.lockObject = lockObject;
            Monitor.Enter(lockObject);
        }

        public void Dispose()
        {
            if (Monitor.IsEntered(lockObject))
            {
                Monitor.Exit(lockObject);
            }
        }
    }
}
