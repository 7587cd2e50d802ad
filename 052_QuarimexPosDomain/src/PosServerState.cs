using System;
using System.Collections.Generic;
using jalneLio.Common;

namespace Quarimex.Pos.Domain
{
	/// <summary>
	/// Пакетные настройки состояния POS для обработки сетевых команд.
	/// </summary>
	public class PosServerState : IPropertiesProvider
	{
		/// <summary>
		/// Every new instance starts with empty exchange info and a fresh SessionId, so each
		/// process start gets its own session identity.
		/// </summary>
		public PosServerState()
		{
			ResetExchangeInfo();
			MachineName = Environment.MachineName;
			SessionId = Guid.NewGuid();
		}

		public string BizDomainToSync { get; set; }

		public int BizPortToSync { get; set; }

		public string CrmId { get; set; }

		public bool IsHttpSyncPermitted { get; set; }

		/// <summary>
		/// Volatile because this flag can be read and changed from different threads, for example
		/// when a deactivation response arrives during synchronization.
		/// </summary>
		private volatile bool isSynchronizationEnabled = true;

		/// <summary>
		/// Allow synchronization with server. This flag set to false when server responces with deactivation error.
		/// </summary>
		public bool IsSynchronizationEnabled
		{
			get
			{
				return isSynchronizationEnabled;
			}
			set
			{
				isSynchronizationEnabled = value;
			}
		}

		public Guid? LastConfirmedSessionId { get; set; }

		/// <summary>
		/// Generates automatically
		/// </summary>
		public Guid SessionId { get; private set; }

		public Guid PosId { get; private set; }

		public string MachineName { get; }

		public string AssemblyVersion { get; private set; }

		public ExchangeWithMainInfo SyncExchangeInfo { get; private set; }

		public ExchangeWithMainInfo GetCommandsExchangeInfo { get; private set; }

		public bool IsRabbitMqAvailable { get; set; }

		private bool? posExchangeExists;
		public bool? PosExchangeExists
		{
			get
			{
				return posExchangeExists;
			}
			set
			{
				posExchangeExists = value;
			}
		}

		public bool IsLastVersion { get; set; }

		public bool DatabaseEncryptionChanged { get; set; }

		/// <summary>
		/// Revision of the command to confirm which POS knows to the moment. Can be obtained by GetState method.
		/// Pass this value when sending server responses.
		/// </summary>
		public long KnownCommandsRevision { get; set; }

		/// <summary>
		/// Resync interval from cloud settings.
		/// </summary>
		public int ResyncIntervalInSeconds { get; private set; }

		/// <summary>
		/// is set only if main is sandbox
		/// </summary>
		public bool MaintenanceOnMain { get; set; }

		/// <summary>
		/// A handler reports whether it accepted the new interval. TryUpdateResyncInterval returns
		/// the value of the last handler that was invoked.
		/// </summary>
		public event Func<int, bool> ResyncIntervalInSecondsChanged;

		/// <summary>
		/// Если выставлено в true, POS сам сделает логаут после выполнения очередной команды с сервера.
		/// </summary>
		public bool NeedRestart { get; set; }

		private volatile bool isStandaloneMode;

		/// <summary>
		/// Синхронизировать настройки организации, корп-МП и т.п. одним запросом
		/// </summary>
		public bool IsStandaloneMode
		{
			get
			{
				return isStandaloneMode;
			}
			set
			{
				isStandaloneMode = value;
			}
		}

		private volatile bool useDirectReplyTo;
		public bool UseDirectReplyTo
		{
			get
			{
				return useDirectReplyTo;
			}
			set
			{
				useDirectReplyTo = value;
			}
		}

		private string mainToPosRmqMessagePublicKey;
		public string MainToPosRmqMessagePublicKey
		{
			get
			{
				return mainToPosRmqMessagePublicKey;
			}
			set
			{
				mainToPosRmqMessagePublicKey = value;
				mainToPosRmqMessagePublicKeyHash = null;
			}
		}

		/// <summary>
		/// A cached hash of the key. Null means it is not computed yet, and the setter of
		/// MainToPosRmqMessagePublicKey resets it to null so that a stale hash is never returned.
		/// </summary>
		private int? mainToPosRmqMessagePublicKeyHash;
		public int MainToPosRmqMessagePublicKeyHash
		{
			get
			{
				if (mainToPosRmqMessagePublicKeyHash != null)
				{
					return mainToPosRmqMessagePublicKeyHash.GetValueOrDefault();
				}

				var hash = SecurityHelper.ComputeKeyHash(MainToPosRmqMessagePublicKey);
				mainToPosRmqMessagePublicKeyHash = hash;
				return hash;
			}
		}

		/// <summary>
		/// Must be called before the state is used. Until then PosId, AssemblyVersion and the
		/// interval keep their defaults. assemblyVersion must not be null.
		/// </summary>
		public void Init(Version assemblyVersion, Guid posId, Guid? lastConfirmedSessionId, string bizDomainToSync, int bizPortToSync, bool isHttpSyncPermitted, string crmId, int resyncIntervalInSeconds, string mainToPosRmqMessagePublicKeyValue = null)
		{
			AssemblyVersion = assemblyVersion.ToString();
			PosId = posId;
			LastConfirmedSessionId = lastConfirmedSessionId;
			IsHttpSyncPermitted = isHttpSyncPermitted;
			BizDomainToSync = bizDomainToSync;
			BizPortToSync = bizPortToSync;
			CrmId = crmId;
			ResyncIntervalInSeconds = resyncIntervalInSeconds;
			// Assigned through the property so that any cached key hash is cleared.
			MainToPosRmqMessagePublicKey = mainToPosRmqMessagePublicKeyValue;
		}

		/// <summary>
		/// Replaces both trackers with fresh objects. Anyone still holding the old instances no
		/// longer sees updates.
		/// </summary>
		internal void ResetExchangeInfo()
		{
			SyncExchangeInfo = new ExchangeWithMainInfo();
			GetCommandsExchangeInfo = new ExchangeWithMainInfo();
		}

		public IDictionary<string, string> GetProperties()
		{
			return new Dictionary<string, string>
			{
				{ nameof(PosId), PosId.ToString() },
				{ nameof(CrmId), CrmId },
				{ nameof(AssemblyVersion), AssemblyVersion },
				{ nameof(MachineName), MachineName },
				{ nameof(IsStandaloneMode), IsStandaloneMode.ToString() },
				{ nameof(UseDirectReplyTo), UseDirectReplyTo.ToString() },
			};
		}

		/// <summary>
		/// Stores the interval and then asks the subscribers. If a handler throws, the previous
		/// interval is restored and false is returned. With no subscribers, the new value is kept
		/// but false is returned.
		/// </summary>
		public bool TryUpdateResyncInterval(int resyncInSeconds)
		{
			int? previousIntervalInSeconds = null;
			try
			{
				previousIntervalInSeconds = ResyncIntervalInSeconds;
				ResyncIntervalInSeconds = resyncInSeconds;
				return ResyncIntervalInSecondsChanged?.Invoke(resyncInSeconds) ?? false;
			}
			catch
			{
				if (previousIntervalInSeconds.HasValue)
				{
					ResyncIntervalInSeconds = previousIntervalInSeconds.Value;
				}
				return false;
			}
		}
	}
}
