/*
 * Brackets a large add, update or delete on an NHibernate session so that it is logged as one
 * Start/Finish pair instead of entity by entity. The constructor becomes active only when three
 * things hold: the session's per-entity logging flag for that kind of operation is on, the count
 * is above the threshold, and debug logging is enabled. When active, it writes "Start …" and turns
 * that session flag off. Dispose turns the flag back on and writes "Finish …". An inactive
 * instance does nothing in either step.
 */
using System;
using jalneLio.Common.Logging;
using NHibernate;

namespace jalneLio.Common.Hibernate
{
	public class MassOperationsLogger : IDisposable
	{
		public const int DefaultThreshold = 100;

		private readonly ISession session;
		private readonly ILog    log;

		private readonly MassOperationType operationType;
		private readonly bool              logEnabledState;
		private readonly string            logString;

		public MassOperationsLogger( ISession session, ILog log, int entitiesCount, Type entitiesType, MassOperationType operationType, int entitiesThreshold = DefaultThreshold )
		{
			this.operationType = operationType;
			// A logger nested inside an active one of the same kind finds the flag already off, so
			// it stays inactive and only the outermost pair is logged.
			logEnabledState = operationType == MassOperationType.Delete
							? session.GetLogOnDeleteEnabled()
							: session.GetLogOnAddOrUpdateEnabled();

			// The count must be strictly greater than the threshold: with the default of 100, a
			// batch of 100 entities is not logged and a batch of 101 is.
			logEnabledState = logEnabledState && entitiesCount > entitiesThreshold && log.IsDebugEnabled;

			// On this path session and log stay null. Dispose checks the same flag and returns
			// before it would use them.
			if ( !logEnabledState )
				return;
			
			this.session = session;
			this.log = log;

			var entityTypeName = entitiesType.Name;
			var operationString = operationType switch
								  {
									  MassOperationType.Add    => "adding",
									  MassOperationType.Update => "updating",
									  MassOperationType.Delete => "deleting",
									  _                        => throw new ArgumentOutOfRangeException( nameof( operationType ), operationType, null )
								  };
			logString = $"{operationString} {entitiesCount} {entityTypeName} entities.";

			log.Debug( $"Start {logString}" );

			if ( operationType == MassOperationType.Delete )
				session.SetLogOnDeleteEnabled( enabled: false );
			else
				session.SetLogOnAddOrUpdateEnabled( enabled: false );
		}

		#region IDisposable

		public void Dispose()
		{
			if ( !logEnabledState )
				return;

			// logEnabledState is always true here, so this switches per-entity logging on rather
			// than restoring some earlier value.
			if ( operationType == MassOperationType.Delete )
				session?.SetLogOnDeleteEnabled( logEnabledState );
			else
				session?.SetLogOnAddOrUpdateEnabled( logEnabledState );
			
			log?.Debug( $"Finish {logString}" );
		}

		#endregion
	}
}
