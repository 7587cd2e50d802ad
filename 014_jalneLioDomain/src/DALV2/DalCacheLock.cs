/*
 * Tracks, per async flow, which mode of the shared FairAsyncReaderWriterLock the flow holds, so
 * nested requests are refused or rerouted before they reach the inner lock. Each acquisition first
 * calls Register, which checks a chain of HoldMark objects kept in an AsyncLocal and pushes a new
 * mark. The returned handle releases the inner lock and then calls Unregister, which moves the
 * head back to the nearest still-active parent. A failed acquisition only deactivates its mark,
 * and GetActiveHold skips such marks. WriterLock reuses a held, not yet upgraded UpgradeableHandle
 * instead of registering a new hold.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

using jalneLio.Common.Locks;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Reader-writer лок на файбере поверх <c>FairAsyncReaderWriterLock</c> с третьим, <c>Upgradeable</c>,
    /// режимом сверху: режим захватывается один раз за вызов, и запись внутри не требует повторного lock-а.
    /// Вложенный захват из того же файбера бросает <see cref="LockRecursionException"/>.
    /// </summary>
    public sealed class DalCacheLock
    {
        public const int MaxReaders = 1024;

        private readonly FairAsyncReaderWriterLock innerLock = new FairAsyncReaderWriterLock(MaxReaders);
        /// <summary>
        /// Head of the current flow's hold chain. An AsyncLocal change made inside an async method
        /// does not flow back to its caller. For that reason each public method calls Register
        /// synchronously and only then hands off to an async core, so the caller still sees the new
        /// mark after awaiting.
        /// </summary>
        private readonly AsyncLocal<HoldMark>      currentHold = new AsyncLocal<HoldMark>();

        private readonly string name;

        public DalCacheLock(string name)
        {
            this.name = name;
        }

        /// <returns>Ридер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.</returns>
        public IDisposable ReaderLock(CancellationToken token = default)
        {
            var mark = Register(HoldMode.Read);

            try
            {
                return new Handle(this, mark, innerLock.ReaderLock(token));
            }
            catch
            {
                // The mark is only deactivated, not unregistered. currentHold may still point at
                // it, but GetActiveHold walks past it to the parent, so the flow can request locks
                // again.
                mark.Deactivate();
                throw;
            }
        }

        /// <returns>Ридер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.</returns>
        public Task<IDisposable> ReaderLockAsync(CancellationToken token = default)
        {
            var mark = Register(HoldMode.Read);
            // Register runs before any await, so a LockRecursionException reaches the caller
            // directly rather than through the returned task.
            return AcquireAsync(mark, innerLock.ReaderLockAsync(token));
        }

        /// <returns>
        /// Райтер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.
        /// Если текущий файбер уже владеет <see cref="UpgradeableReaderLock"/> — апгрейдит его.
        /// </returns>
        public IDisposable WriterLock(CancellationToken token = default)
        {
            // An existing hold is reused only if the innermost active hold is a non-upgraded
            // upgradeable. With a read nested under it, this returns null, and Register below then
            // throws because the parent is a read.
            var inheritable = TryGetOwnUpgradeable();
            if (inheritable != null)
                return inheritable.UpgradeToWriter(token);

            var mark = Register(HoldMode.Write);

            try
            {
                return new Handle(this, mark, innerLock.WriterLock(token));
            }
            catch
            {
                mark.Deactivate();
                throw;
            }
        }

        /// <returns>
        /// Райтер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.
        /// Если текущий файбер уже владеет <see cref="UpgradeableReaderLock"/> — апгрейдит его.
        /// </returns>
        public Task<IDisposable> WriterLockAsync(CancellationToken token = default)
        {
            var inheritable = TryGetOwnUpgradeable();
            if (inheritable != null)
                return inheritable.UpgradeToWriterAsync(token);

            var mark = Register(HoldMode.Write);
            return AcquireAsync(mark, innerLock.WriterLockAsync(token));
        }

        /// <returns>Апгрейдящийся ридер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.</returns>
        public UpgradeableHandle UpgradeableReaderLock(CancellationToken token = default)
        {
            var mark = Register(HoldMode.Upgradeable);

            try
            {
                // The handle is stored on the mark so that a later WriterLock in the same flow can
                // find it through TryGetOwnUpgradeable and upgrade it.
                return mark.Upgradeable = new UpgradeableHandle(this, mark, innerLock.UpgradeableReaderLock(token));
            }
            catch
            {
                mark.Deactivate();
                throw;
            }
        }

        /// <returns>Апгрейдящийся ридер-хендл; освобождается ровно один раз, повторный Dispose игнорируется.</returns>
        public Task<UpgradeableHandle> UpgradeableReaderLockAsync(CancellationToken token = default)
        {
            var mark = Register(HoldMode.Upgradeable);
            return AcquireUpgradeableAsync(mark, innerLock.UpgradeableReaderLockAsync(token));
        }

        private HoldMark GetActiveHold()
        {
            var mark = currentHold.Value;

            // Example: a failed acquisition leaves a deactivated mark F on top of an upgradeable
            // mark U; this loop skips F and returns U.
            while (mark != null && !mark.IsActive)
                mark = mark.Parent;

            return mark;
        }

        /// <returns>Свой активный апгрейдящийся ридер-хендл текущего файбера, иначе <see langword="null"/>.</returns>
        private UpgradeableHandle TryGetOwnUpgradeable()
        {
            var mark = GetActiveHold();

            // Returns null when there is no hold, when the innermost hold is a read or a write, or
            // when the upgradeable is already upgraded.
            if (mark is null || mark.Mode != HoldMode.Upgradeable || mark.IsUpgraded)
                return null;

            return mark.Upgradeable;
        }

        private HoldMark Register(HoldMode mode)
        {
            var parent = GetActiveHold();

            // A new hold is allowed only when no hold is active, or as a Read nested under a
            // non-upgraded Upgradeable. Read under Read, Write under Read, Upgradeable under
            // anything, and any request under an upgraded hold all throw.
            if (parent != null && (mode != HoldMode.Read || parent.Mode != HoldMode.Upgradeable || parent.IsUpgraded))
            {
                // An upgraded parent is reported as a write, because it now holds the inner lock
                // for writing even though its mode is still Upgradeable.
                var holder = parent.IsUpgraded ? "an upgraded write" : parent.Mode.ToString().ToLowerInvariant();

                throw new LockRecursionException($"{name} DAL cache lock: {mode} lock requested while {holder} lock is held in the same flow.");
            }

            // The parent link lets Unregister and GetActiveHold return to the outer hold when this
            // one ends.
            var mark = new HoldMark(mode, parent);
            currentHold.Value = mark;
            return mark;
        }

        private void Unregister(HoldMark mark)
        {
            mark.Deactivate();

            // When this mark is not the flow's head, because it was released out of order or from
            // another flow, deactivating it is enough, since GetActiveHold skips inactive marks.
            if (!ReferenceEquals(currentHold.Value, mark))
                return;

            var parent = mark.Parent;

            while (parent != null && !parent.IsActive)
                parent = parent.Parent;

            currentHold.Value = parent;
        }

        private async Task<IDisposable> AcquireAsync(HoldMark mark, Task<IDisposable> acquisition)
        {
            try
            {
                var inner = await acquisition;
                return new Handle(this, mark, inner);
            }
            catch
            {
                mark.Deactivate();
                throw;
            }
        }
        private async Task<UpgradeableHandle> AcquireUpgradeableAsync(
            HoldMark mark,
            Task<FairAsyncReaderWriterLock.UpgradeableReaderLockHandle> acquisition)
        {
            try
            {
                var inner = await acquisition;
                // Upgradeable is set only after the inner lock is granted; until then
                // TryGetOwnUpgradeable sees null for this mark.
                return mark.Upgradeable = new UpgradeableHandle(this, mark, inner);
            }
            catch
            {
                mark.Deactivate();
                throw;
            }
        }

        internal enum HoldMode
        {
            Read,
            Write,
            Upgradeable
        }

        internal sealed class HoldMark
        {
            /// <summary>
            /// Volatile because a handle may be disposed, and these flags changed, on a different
            /// thread from the one that later reads them.
            /// </summary>
            private volatile bool isActive = true;
            private volatile bool isUpgraded;

            public HoldMark(HoldMode mode, HoldMark parent)
            {
                Mode = mode;
                Parent = parent;
            }

            public HoldMode Mode { get; }
            public UpgradeableHandle Upgradeable { get; set; }
            public HoldMark Parent { get; }
            public bool IsActive => isActive;

            public bool IsUpgraded
            {
                get => isUpgraded;
                set => isUpgraded = value;
            }

            public void Deactivate() => isActive = false;
        }

        private sealed class Handle : IDisposable
        {
            private readonly HoldMark mark;
            private readonly IDisposable inner;
            private          DalCacheLock owner;

            public Handle(DalCacheLock owner, HoldMark mark, IDisposable inner)
            {
                this.owner = owner;
                this.mark = mark;
                this.inner = inner;
            }

            public void Dispose()
            {
                // Interlocked.Exchange lets only the first Dispose, even among concurrent calls,
                // release the inner lock and unregister. Later calls see null and return.
                var captured = Interlocked.Exchange(ref owner, null);

                if (captured is null)
                    return;

                inner.Dispose();
                captured.Unregister(mark);
            }
        }

        public sealed class UpgradeableHandle : IDisposable
        {
            private readonly HoldMark mark;
            private readonly FairAsyncReaderWriterLock.UpgradeableReaderLockHandle inner;
            private          DalCacheLock owner;

            internal UpgradeableHandle(DalCacheLock owner, HoldMark mark, FairAsyncReaderWriterLock.UpgradeableReaderLockHandle inner)
            {
                this.owner = owner;
                this.mark = mark;
                this.inner = inner;
            }

            public IDisposable UpgradeToWriter(CancellationToken token = default)
            {
                AssertNoNestedHold();

                // IsUpgraded is set only after the inner upgrade succeeds, so a failed or
                // cancelled upgrade leaves the hold as a plain upgradeable reader.
                var writer = inner.UpgradeToWriter(token);
                mark.IsUpgraded = true;
                return new UpgradeReleaser(mark, writer);
            }
            public Task<IDisposable> UpgradeToWriterAsync(CancellationToken token = default)
            {
                // The nesting check runs synchronously, so a recursion error is thrown from this
                // call rather than from the returned task.
                AssertNoNestedHold();
                return UpgradeToWriterCoreAsync(token);
            }

            private async Task<IDisposable> UpgradeToWriterCoreAsync(CancellationToken token)
            {
                var writer = await inner.UpgradeToWriterAsync(token);
                mark.IsUpgraded = true;
                return new UpgradeReleaser(mark, writer);
            }

            private void AssertNoNestedHold()
            {
                // Dispose clears owner, so trying to upgrade a released handle throws
                // ObjectDisposedException.
                var cache = owner ?? throw new ObjectDisposedException(nameof(UpgradeableHandle));
                var current = cache.GetActiveHold();

                // Any active hold other than this handle's own mark, such as a read nested under
                // it, blocks the upgrade. A null active hold passes the check.
                if (current != null && !ReferenceEquals(current, mark))
                {
                    throw new LockRecursionException(
                        $"{cache.name} DAL cache lock: upgrade requested while a nested {current.Mode.ToString().ToLowerInvariant()} lock is held in the same flow.");
                }
            }

            public void Dispose()
            {
                var captured = Interlocked.Exchange(ref owner, null);

                if (captured is null)
                    return;

                inner.Dispose();
                mark.IsUpgraded = false;
                captured.Unregister(mark);
            }

            private sealed class UpgradeReleaser : IDisposable
            {
                private readonly HoldMark mark;
                private          IDisposable writer;

                public UpgradeReleaser(HoldMark mark, IDisposable writer)
                {
                    this.mark = mark;
                    this.writer = writer;
                }

                public void Dispose()
                {
                    var captured = Interlocked.Exchange(ref writer, null);

                    if (captured is null)
                        return;

                    captured.Dispose();
                    // Clearing IsUpgraded lets the same handle be upgraded again, accept nested
                    // reads again and be reused by WriterLock.
                    mark.IsUpgraded = false;
                }
            }
        }
    }
}
