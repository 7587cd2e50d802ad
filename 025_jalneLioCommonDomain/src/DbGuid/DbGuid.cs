/*
 * Provides a Guid comparison extension whose ordering comes from an IDbGuidComparer resolved
 * through the ServiceLocator. If none is registered, it falls back to Guid.CompareTo. The comparer
 * is resolved lazily on first use under a lock, then cached for the life of the process and shared
 * by every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CommonServiceLocator;
using daldeZa.Common.Periodical;

namespace jalneLio.Common.Domain.DbGuid
{
    public static class DbGuid
    {
        /// <summary>
        /// Each call goes through the cached comparer, so results depend on whichever comparer was
        /// resolved first.
        /// </summary>
        public static int CompareToGuid(this Guid guid1, Guid guid2)
        {
            return Comparer.Compare(guid1, guid2);
        }

        private static IDbGuidComparer Comparer
        {
            get
            {
                // Fast path that skips the lock once a comparer has been stored.
                if (isComparerSet)
                {
                    return guidComparer;
                }
                lock (LockObject)
                {
                    // Checked again inside the lock so that two threads racing on first use
                    // resolve the comparer only once.
                    if (isComparerSet)
                    {
                        return guidComparer;
                    }

                    // Throws until a location provider is set. Nothing is cached on failure, so a
                    // later call tries again.
                    if (!ServiceLocator.IsLocationProviderSet)
                    {
                        throw new InvalidOperationException("Location provider is not set in the ServiceLocator");
                    }
                    if (guidComparer == null)
                    {
                        // If several comparers are registered, the first one is taken. If none is
                        // registered, the default is used.
                        guidComparer = ServiceLocator.Current.GetAllInstances<IDbGuidComparer>().FirstOrDefault() ?? new DefaultGuidComparer();
                        isComparerSet = true;
                    }
                }
                return guidComparer;
            }
        }

        private static readonly object LockObject = new object();

        /// <summary>
        /// Fallback that uses the framework's own Guid ordering.
        /// </summary>
        private class DefaultGuidComparer : IDbGuidComparer
        {
            int IComparer<Guid>.Compare(Guid guid1, Guid guid2)
            {
                return guid1.CompareTo(guid2);
            }
        }

        private static bool isComparerSet;
        private static IDbGuidComparer guidComparer;
    }
}
