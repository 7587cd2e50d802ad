/*
 * Holds this POS's in-memory state for talking to the main server: sync endpoint, identifiers,
 * flags and two ExchangeWithMainInfo records. The constructor takes the machine name, draws a
 * fresh SessionId and creates empty exchange records. Init later fills in PosId, version,
 * endpoint, CrmId and resync interval, so these keep default values until Init runs. GetProperties
 * returns four of these values as strings. TryUpdateResyncInterval changes the stored interval
 * only after the time resynchronizer accepts it.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common;
using JetBrains.Annotations;

namespace Quarimex.Pos.Domain
{
	public class PosServerState : IPropertiesProvider
	{
		/// <summary>
		/// May be null; TryUpdateResyncInterval then always returns false.
		/// </summary>
		private readonly ITimeResynchronizer timeResynchronizer;

		/// <summary>
		/// Volatile so that a write from one thread is seen by reads on other threads without
		/// locking; starts as true.
		/// </summary>
		private volatile bool isSynchronizationEnabled = true;

		public PosServerState(ITimeResynchronizer timeResynchronizer)
		{
			this.timeResynchronizer = timeResynchronizer;
			ResetExchangeInfo();
			MachineName = Environment.MachineName;
			// A new Guid for each constructed instance, unlike LastConfirmedSessionId, which comes
			// from Init.
			SessionId = Guid.NewGuid();
		}

		public string BizDomainToSync { get; set; }

		public int BizPortToSync { get; set; }

		public string CrmId { get; set; }

		public bool IsHttpSyncPermitted { get; set; }

		public bool IsSynchronizationEnabled
		{
			get { return isSynchronizationEnabled; }
			set { isSynchronizationEnabled = value; }
		}

		[CanBeNull]
		public Guid? LastConfirmedSessionId { get; set; }

		public Guid SessionId { get; private set; }

		public Guid PosId { get; private set; }

		public string MachineName { get; private set; }

		public string AssemblyVersion { get; private set; }

		/// <summary>Информация о последней попытке синхронизации данных с сервером.</summary>
		public ExchangeWithMainInfo SyncExchangeInfo { get; private set; }

		/// <summary>Информация о последней попытке запроса удаленных команд с сервера.</summary>
		public ExchangeWithMainInfo GetCommandsExchangeInfo { get; private set; }

		/// <summary>
		/// Доступен ли RabbitMq.
		/// </summary>
		public bool IsRabbitMqAvailable { get; set; }

		/// <summary>
		/// Установлена ли посу последняя версия.
		/// </summary>
		public bool IsLastVersion { get; set; }

		/// <summary>
		/// Признак необходимости перешифровать локальную базу данных.
		/// </summary>
		public bool DatabaseEncryptionChanged { get; set; }

		/// <summary>
		/// Текущая ревизия команд
		/// </summary>
		public long KnownCommandsRevision { get; set; }

		/// <summary>
		/// Выполняются технические работы на Мейне
		/// </summary>
		public bool MaintenanceOnMain { get; set; }

		/// <summary>
		/// Replaces both records with new ones, so all times and the last error message go back to
		/// null.
		/// </summary>
		internal void ResetExchangeInfo()
		{
			SyncExchangeInfo = new ExchangeWithMainInfo();
			GetCommandsExchangeInfo = new ExchangeWithMainInfo();
		}

		public int ResyncIntervalInSeconds { get; private set; }

		public void Init(
			Version assemblyVersion,
			Guid posId,
			Guid? lastConfirmedSessionId,
			string bizDomainToSync,
			int bizPortToSync,
			bool isHttpSyncPermitted,
			string crmId,
			int resyncIntervalInSeconds)
		{
			// assemblyVersion must not be null, because ToString is called on it directly.
			AssemblyVersion = assemblyVersion.ToString();
			PosId = posId;
			LastConfirmedSessionId = lastConfirmedSessionId;
			IsHttpSyncPermitted = isHttpSyncPermitted;
			BizDomainToSync = bizDomainToSync;
			BizPortToSync = bizPortToSync;
			CrmId = crmId;
			ResyncIntervalInSeconds = resyncIntervalInSeconds;
		}

		public IDictionary<string, string> GetProperties()
		{
			return new Dictionary<string, string>
			{
				{ "PosId", PosId.ToString() },
				{ "CrmId", CrmId },
				{ "AssemblyVersion", AssemblyVersion },
				{ "MachineName", MachineName }
			};
		}

		/// <summary>
		/// Returns whether the new interval took effect; ResyncIntervalInSeconds changes only when
		/// it returns true.
		/// </summary>
		public bool TryUpdateResyncInterval(int resyncInSeconds)
		{
			// The null-conditional call yields null when there is no resynchronizer, and != true
			// treats null and false alike. For example, if the resynchronizer is missing or
			// refuses 30, the method returns false and the old interval stays.
			if (timeResynchronizer?.TryApplyIntervalChange(resyncInSeconds) != true)
			{
				return false;
			}

			ResyncIntervalInSeconds = resyncInSeconds;
			return true;
		}
	}
}
