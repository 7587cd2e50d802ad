/*
 * Maps an entity type to the type whose table it is stored under: the first of Transaction,
 * CertificateTransaction and Organization it can be assigned to, or otherwise the type itself.
 * Results are cached in a static dictionary guarded by a reader-writer lock. Hits are served under
 * the read lock; misses are computed and stored under the write lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.CertificateTransaction;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.Helpers
{
    public static class DatabaseTypesHelper
    {
        /// <summary>
        /// Returns the table type for the specified type.
        /// </summary>
        public static Type GetTableType(Type type)
        {
            TableTypesLock.EnterReadLock();
            try
            {
                Type table;
                if (TableTypes.TryGetValue(type, out table))
                    return table;
            }
            finally
            {
                TableTypesLock.ExitReadLock();
            }

            // The read lock is released first because ReaderWriterLockSlim's default policy throws
            // when a thread holding a read lock requests the write lock.
            TableTypesLock.EnterWriteLock();
            try
            {
                Type table;
                // Checks again because another thread may have stored the entry between releasing
                // the read lock and taking the write lock.
                if (TableTypes.TryGetValue(type, out table))
                    return table;

                var tableName = GetType(type);
                TableTypes[type] = tableName;

                return tableName;
            }
            finally
            {
                TableTypesLock.ExitWriteLock();
            }
        }

        private static Type GetType(Type type)
        {
            // The first match wins, so the order of ParentTypes decides the result for a type
            // assignable to more than one of them.
            foreach (var parentType in ParentTypes)
            {
                if (parentType.IsAssignableFrom(type))
                    return parentType;
            }

            return type;
        }

        private static readonly Type[] ParentTypes = new[]
        {
            typeof(Transaction),
            typeof(CertificateTransaction),
            typeof(Organization)
        };

        private static readonly ReaderWriterLockSlim TableTypesLock = new ReaderWriterLockSlim();

        private static readonly Dictionary<Type, Type> TableTypes = new Dictionary<Type, Type>();
    }
}
