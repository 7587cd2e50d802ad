using System;
using System.Threading;

namespace Brarovo.Framework.Common
{
    public static class LockExtensions
    {
        /// <summary>Enters the write lock; disposing the result exits it. Meant for a using block.</summary>
        public static IDisposable GetWriteLock(this ReaderWriterLockSlim rwLock)
        {
            rwLock.EnterWriteLock();
            return new Releaser(rwLock.ExitWriteLock);
        }

        private sealed class Releaser : IDisposable
        {
            private Action release;

            public Releaser(Action release)
            {
                this.release = release;
            }

            public void Dispose()
            {
                // Exits once, even when disposed twice.
                Interlocked.Exchange(ref release, null)?.Invoke();
            }
        }
    }
}
