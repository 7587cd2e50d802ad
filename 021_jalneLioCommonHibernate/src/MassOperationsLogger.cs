/*
 * Brackets a bulk add, update or delete with Start and Finish debug messages, and switches off the
 * per-entity log flag for that kind of operation until Dispose restores it. Add and Update share
 * one flag, and Delete has its own. The flags are thread-static fields behind the
 * SessionExtensions accessors, so the object must be created and disposed on the same thread,
 * typically through using.
 */
using System;
using NHibernate;

namespace jalneLio.Common.Hibernate
{
    /// <summary>Логирование массовых операций. Использование <see cref="SessionExtensions.LogMassOperation"/></summary>
    public class MassOperationsLogger : IDisposable
    {
        public const int DefaultThreshold = 100;

        private readonly ISession session;
        private readonly Common.Logging.ILog log;
        private readonly MassOperationType operationType;
        private readonly bool logEnabledState;
        private readonly string logString;

        public MassOperationsLogger(ISession session, Common.Logging.ILog log,
            int entitiesCount, Type entitiesType, MassOperationType operationType, int entitiesThreshold = DefaultThreshold)
        {
            this.operationType = operationType;
            this.logEnabledState = operationType == MassOperationType.Delete
                ? session.GetLogOnDeleteEnabled()
                : session.GetLogOnAddOrUpdateEnabled();
            // Logging needs the flag already on, more entities than the threshold and debug
            // enabled; with the default of 100, 100 entities stay silent and 101 are logged. A
            // nested logger of the same kind finds the flag already off, so it neither logs nor
            // restores the flag.
            this.logEnabledState = logEnabledState && entitiesCount > entitiesThreshold && log.IsDebugEnabled;

            if (!logEnabledState)
                return;

            this.session = session;
            this.log = log;

            var entityTypeName = entitiesType.Name;
            string operationName;
            switch(operationType)
            {
                case MassOperationType.Add: operationName = "adding"; break;
                case MassOperationType.Update: operationName = "updating"; break;
                case MassOperationType.Delete: operationName = "deleting"; break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(operationType), operationType, null);
            }
            logString = $"{operationName} {entitiesCount} {entityTypeName} entities.";
            log.Debug($"Start {logString}");

            if (operationType == MassOperationType.Delete)
                session.SetLogOnDeleteEnabled(false);
            else
                session.SetLogOnAddOrUpdateEnabled(false);
        }

        public void Dispose()
        {
            if (!logEnabledState)
                return;

            if (operationType == MassOperationType.Delete)
                session?.SetLogOnDeleteEnabled(logEnabledState);
            else
                session?.SetLogOnAddOrUpdateEnabled(logEnabledState);

            log?.Debug($"Finish {logString}");
        }
    }
}
