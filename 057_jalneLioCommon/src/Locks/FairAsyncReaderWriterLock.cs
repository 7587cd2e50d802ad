/*
 * Implements a reader-writer lock from two SemaphoreSlim instances, with sync and async entry
 * points. Each reader takes one of MaxReaders slots in readSem. A writer first takes writeSem and
 * then every read slot, so it waits for active readers to leave and blocks new ones. An
 * upgradeable reader holds only writeSem, which excludes writers and other upgradeable readers but
 * not plain readers; upgrading drains the read slots the same way. Each releaser clears its owner
 * with Interlocked.Exchange, so a second Dispose releases nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace jalneLio.Common.Locks
{
    /// <summary>
    /// A simple, semaphore-only async reader-writer lock with upgradeable read locks.
    /// </summary>
    public sealed class FairAsyncReaderWriterLock
    {
        public const int DefaultMaxReaders = 10;

        public int MaxReaders { get; }

        private readonly SemaphoreSlim readSem;
        private readonly SemaphoreSlim writeSem;

        public FairAsyncReaderWriterLock(int maxReaders = DefaultMaxReaders)
        {
            if (maxReaders < 1) throw new ArgumentOutOfRangeException(nameof(maxReaders), maxReaders, "At least one reader slot is required.");

            this.MaxReaders = maxReaders;
            // Initial and maximum counts are equal, so releasing beyond maxReaders throws
            // SemaphoreFullException.
            this.readSem = new SemaphoreSlim(maxReaders, maxReaders);
            this.writeSem = new SemaphoreSlim(1, 1);
        }

        public IDisposable ReaderLock(CancellationToken token = default)
        {
            this.readSem.Wait(token);
            return new ReaderReleaser(this);
        }

        public IDisposable WriterLock(CancellationToken token = default)
        {
            this.writeSem.Wait(token);
            try
            {
                this.DrainReaders(token);
            }
            catch
            {
                // DrainReaders has already returned its partial slots, so releasing writeSem here
                // leaves the lock as it was before the call.
                this.writeSem.Release();
                throw;
            }
            return new WriterReleaser(this);
        }

        public UpgradeableReaderLockHandle UpgradeableReaderLock(CancellationToken token = default)
        {
            // Takes no read slot; the holder reads alongside plain readers while keeping writers
            // out.
            this.writeSem.Wait(token);
            return new UpgradeableReaderLockHandle(this);
        }

        public async Task<IDisposable> ReaderLockAsync(CancellationToken token = default)
        {
            await this.readSem.WaitAsync(token).ConfigureAwait(false);
            return new ReaderReleaser(this);
        }

        public async Task<IDisposable> WriterLockAsync(CancellationToken token = default)
        {
            await this.writeSem.WaitAsync(token).ConfigureAwait(false);
            try
            {
                await this.DrainReadersAsync(token).ConfigureAwait(false);
            }
            catch
            {
                this.writeSem.Release();
                throw;
            }
            return new WriterReleaser(this);
        }

        public async Task<UpgradeableReaderLockHandle> UpgradeableReaderLockAsync(CancellationToken token = default)
        {
            await this.writeSem.WaitAsync(token).ConfigureAwait(false);
            return new UpgradeableReaderLockHandle(this);
        }

        /// <summary>
        /// Only valid while holding the writer lock. It frees writeSem and all read slots but one,
        /// which the returned releaser frees later. The writer's releaser must not be disposed
        /// afterwards, or it releases past the semaphore maximum and throws.
        /// </summary>
        public IDisposable DowngradeFromWriter()
        {
            this.writeSem.Release();
            this.readSem.Release(this.MaxReaders - 1);
            return new ReaderReleaser(this);
        }

        /// <summary>
        /// Takes all MaxReaders slots one at a time and gives back what it got on failure. With 10
        /// slots and 3 readers active, 7 come at once; if the wait for the rest is cancelled, those
        /// 7 are released.
        /// </summary>
        private void DrainReaders(CancellationToken token)
        {
            var drained = 0;
            try
            {
                for (; drained < this.MaxReaders; drained++)
                {
                    this.readSem.Wait(token);
                }
            }
            catch
            {
                if (drained > 0) this.readSem.Release(drained);
                throw;
            }
        }

        private async Task DrainReadersAsync(CancellationToken token)
        {
            var drained = 0;
            try
            {
                for (; drained < this.MaxReaders; drained++)
                {
                    await this.readSem.WaitAsync(token).ConfigureAwait(false);
                }
            }
            catch
            {
                if (drained > 0) this.readSem.Release(drained);
                throw;
            }
        }

        private sealed class ReaderReleaser : IDisposable
        {
            private FairAsyncReaderWriterLock owner;

            public ReaderReleaser(FairAsyncReaderWriterLock owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                // Exchange makes the release happen at most once, even if Dispose runs twice or
                // concurrently.
                Interlocked.Exchange(ref this.owner, null)?.readSem.Release();
            }
        }

        private sealed class WriterReleaser : IDisposable
        {
            private FairAsyncReaderWriterLock owner;

            public WriterReleaser(FairAsyncReaderWriterLock owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                var value = Interlocked.Exchange(ref this.owner, null);
                if (value is null) return;
                // Returns all read slots before writeSem, the reverse of the order in which
                // WriterLock took them.
                value.readSem.Release(value.MaxReaders);
                value.writeSem.Release();
            }
        }

        public sealed class UpgradeableReaderLockHandle : IDisposable
        {
            private FairAsyncReaderWriterLock owner;
            private UpgradedWriterReleaser upgrade;

            internal UpgradeableReaderLockHandle(FairAsyncReaderWriterLock owner)
            {
                this.owner = owner;
            }

            public IDisposable UpgradeToWriter(CancellationToken token = default)
            {
                // Throws if the handle was disposed or is already upgraded. The upgrade is
                // recorded only after all read slots are drained.
                this.GetOwnerForUpgrade().DrainReaders(token);
                return this.upgrade = new UpgradedWriterReleaser(this);
            }

            public async Task<IDisposable> UpgradeToWriterAsync(CancellationToken token = default)
            {
                await this.GetOwnerForUpgrade().DrainReadersAsync(token).ConfigureAwait(false);
                return this.upgrade = new UpgradedWriterReleaser(this);
            }

            public void Dispose()
            {
                // An active upgrade is undone first, so its read slots are free before writeSem is
                // released.
                this.upgrade?.Dispose();
                Interlocked.Exchange(ref this.owner, null)?.writeSem.Release();
            }

            private void ReleaseUpgrade(UpgradedWriterReleaser releaser)
            {
                // Only the releaser that is still current frees the slots, and only once. Clearing
                // upgrade lets the handle upgrade again later.
                if (Interlocked.CompareExchange(ref this.upgrade, null, releaser) != releaser) return;
                this.owner?.readSem.Release(this.owner.MaxReaders);
            }

            private FairAsyncReaderWriterLock GetOwnerForUpgrade()
            {
                var value = this.owner;
                if (value is null) throw new ObjectDisposedException(nameof(UpgradeableReaderLockHandle));
                if (this.upgrade != null) throw new InvalidOperationException("The upgradeable read lock is already upgraded to a writer.");
                return value;
            }

            private sealed class UpgradedWriterReleaser : IDisposable
            {
                private UpgradeableReaderLockHandle handle;

                public UpgradedWriterReleaser(UpgradeableReaderLockHandle handle)
                {
                    this.handle = handle;
                }

                public void Dispose()
                {
                    Interlocked.Exchange(ref this.handle, null)?.ReleaseUpgrade(this);
                }
            }
        }
    }
}
