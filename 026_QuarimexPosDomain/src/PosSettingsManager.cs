/*
 * Holds POS tuning values received from the server: guest batch size, timeouts, TTLs, time
 * periods, HTTP sync and combo auto-pick flags, and the resync interval. Each setter logs a
 * warning with the old and new value before storing the new one. ApplyCommand parses a server
 * command's JSON parameters into PosSettingsParameters, whose fields are all nullable. It then
 * assigns each field that has a value and differs from the current one. Fields the command leaves
 * out keep their current values, and fields with the same value cause no warning. Until assigned,
 * values are the type defaults: 0, TimeSpan.Zero and false.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Domain
{
	public class PosSettingsManager
	{
		/// <summary>
		/// An instance field, but every manager gets its logger from the same type, so all
		/// instances log under one name.
		/// </summary>
		private readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PosSettingsManager));

		/// <summary>
		/// Размер пачки гостей, за одну синхронизацию
		/// </summary>
		public int GuestsBatchSize
		{
			get { return _guestsBatchSize; }
			set
			{
				// Logged before the assignment, so the first argument is still the old value; the
				// setter logs even when the value does not change.
				Log.WarnFormat("GuestsBatchSize has been changed from {0} to {1}", _guestsBatchSize, value);
				_guestsBatchSize = value;
			}
		}
		/// <summary>
		/// Zero until the first assignment, which comes from ApplyCommand or direct use of the
		/// setter.
		/// </summary>
		private int _guestsBatchSize;

		/// <summary>
		/// Пороговое время рассинхронизации времени, при котором срабатывает требование синхронизировать базу с сервером
		/// </summary>
		public TimeSpan OfflineThreshold 
		{
			// TimeSpan values are logged in TimeSpan's default string form, for example 00:05:00.
			get { return _offlineThreshold; }
			set
			{
				Log.WarnFormat("OfflineThreshold has been changed from {0} to {1}", _offlineThreshold, value);
				_offlineThreshold = value;
			}
		}
		/// <summary>
		/// TimeSpan.Zero until assigned.
		/// </summary>
		private TimeSpan _offlineThreshold;

		/// <summary>
		/// Таймаут ответа сервера на получение основных данных
		/// </summary>
		public int SynchronizeTimeout
		{
			get { return _synchronizeTimeout; }
			set
			{
				// The unit of this and the other int timeouts is not fixed here; the values are
				// stored as received.
				Log.WarnFormat("SynchronizeTimeout has been changed from {0} to {1}", _synchronizeTimeout, value);
				_synchronizeTimeout = value;
			}
		}
		private int _synchronizeTimeout;

		/// <summary>
		/// Таймаут ответа сервера на синхронизацию выбранного гостя
		/// </summary>
		public int SingleGuestSynchronizeTimeout
		{
			get { return _singleGuestSynchronizeTimeout; }
			set
			{
				Log.WarnFormat("SingleGuestSynchronizeTimeout has been changed from {0} to {1}", _singleGuestSynchronizeTimeout, value);
				_singleGuestSynchronizeTimeout = value;
			}
		}
		private int _singleGuestSynchronizeTimeout;

		/// <summary>
		/// Таймаут ответа сервера на получение команд
		/// </summary>
		public int GetCommandsTimeout
		{
			get { return _getCommandsTimeout; }
			set
			{
				Log.WarnFormat("GetCommandsTimeout has been changed from {0} to {1}", _getCommandsTimeout, value);
				_getCommandsTimeout = value;
			}
		}
		private int _getCommandsTimeout;

		/// <summary>
		/// TTL для SignalR сообщения основных данных
		/// </summary>
		public int SynchronizeTtl
		{
			get { return _synchronizeTtl; }
			set
			{
				// Same log-then-assign pattern as every other setter in this class.
				Log.WarnFormat("SynchronizeTtl has been changed from {0} to {1}", _synchronizeTtl, value);
				_synchronizeTtl = value;
			}
		}
		private int _synchronizeTtl;

		/// <summary>
		/// Период актуальности отправленных на сервер данных
		/// </summary>
		public TimeSpan SentDataExpirationPeriod
		{
			get { return _sentDataExpirationPeriod; }
			set
			{
				Log.WarnFormat("SentDataExpirationPeriod has been changed from {0} to {1}", _sentDataExpirationPeriod, value);
				_sentDataExpirationPeriod = value;
			}
		}
		private TimeSpan _sentDataExpirationPeriod;

		/// <summary>
		/// Использовать синхронизацию через HTTP, если SignalR недоступен
		/// </summary>
		public bool UseHttpSync
		{
			get { return _useHttpSync; }
			set
			{
				// false until assigned, so HTTP sync stays off until a command or caller turns it
				// on.
				Log.WarnFormat("UseHttpSync has been changed from {0} to {1}", _useHttpSync, value);
				_useHttpSync = value;
			}
		}
		private bool _useHttpSync;

		/// <summary>
		/// Таймаут ответа сервера на синхронизацию времени
		/// </summary>
		public int TimeSynchronizeTimeout
		{
			get { return _timeSynchronizeTimeout; }
			set
			{
				Log.WarnFormat("TimeSynchronizeTimeout has been changed from {0} to {1}", _timeSynchronizeTimeout, value);
				_timeSynchronizeTimeout = value;
			}
		}
		private int _timeSynchronizeTimeout;

		/// <summary>
		/// TTL для SignalR сообщения синхронизации выбранного гостя
		/// </summary>
		public int SingleGuestSynchronizeTtl
		{
			get { return _singleGuestSynchronizeTtl; }
			set
			{
				Log.WarnFormat("SingleGuestSynchronizeTtl has been changed from {0} to {1}", _singleGuestSynchronizeTtl , value);
				_singleGuestSynchronizeTtl = value;
			}
		}
		private int _singleGuestSynchronizeTtl;

		/// <summary>
		/// Период времени в течении которого устройство считается отсутствующим.
		/// При превышении этого интервала запись об устройстве удаляется.
		/// </summary>
		public TimeSpan OfflinePeriod
		{
			get { return _offlinePeriod; }
			set
			{
				// OfflinePeriod and OfflineThreshold are separate values, each set only from its
				// own parameter field.
				Log.WarnFormat("OfflinePeriod has been changed from {0} to {1}", _offlinePeriod, value);
				_offlinePeriod = value;
			}
		}
		private TimeSpan _offlinePeriod;

		/// <summary>
		/// Определяет, включен ли автоматический подбор компо.
		/// </summary>
		public bool ComboAutoPickEnabled
		{
			get { return _comboAutoPickEnabled; }
			set
			{
				Log.WarnFormat("ComboAutoPickEnabled has been changed from {0} to {1}", _comboAutoPickEnabled, value);
				_comboAutoPickEnabled = value;
			}
		}
		private bool _comboAutoPickEnabled;

		/// <summary>
		/// Периодичность re-sync
		/// </summary>
		public int ResyncIntervalInSeconds
		{
			// This manager's own interval; PosServerState.ResyncIntervalInSeconds is a different
			// property that ApplyCommand does not touch.
			get => _resyncIntervalInSeconds;
			set
			{
				Log.WarnFormat("ResyncIntervalInSeconds has been changed from {0} to {1}", _resyncIntervalInSeconds, value);
				_resyncIntervalInSeconds = value;
			}
		}
		private int _resyncIntervalInSeconds;

		/// <summary>
		/// Settings are applied one at a time, so a setter's warning for an earlier field is logged
		/// before later fields change.
		/// </summary>
		public void ApplyCommand(ServerCommand command)
		{
			// The whole JSON is parsed before any field is applied.
			var settings = command.CommandParametersJson.FromJson<PosSettingsParameters>();

			// Comparing int with int? uses lifted inequality. For example, with a current value of
			// 100: a command value of 100 skips the setter, 200 logs "changed from 100 to 200" and
			// assigns, and a missing value fails HasValue and is skipped.
			if (settings.GuestsBatchSize.HasValue && GuestsBatchSize != settings.GuestsBatchSize)
			{
				GuestsBatchSize = settings.GuestsBatchSize.Value;
			}

			// TimeSpan equality compares ticks, so the same period in another form, such as 60
			// seconds or 1 minute, counts as unchanged.
			if (settings.OfflineThreshold.HasValue && OfflineThreshold != settings.OfflineThreshold)
			{
				OfflineThreshold = settings.OfflineThreshold.Value;
			}

			if (settings.SynchronizeTimeout.HasValue && SynchronizeTimeout != settings.SynchronizeTimeout)
			{
				SynchronizeTimeout = settings.SynchronizeTimeout.Value;
			}

			if (settings.SingleGuestSynchronizeTimeout.HasValue && SingleGuestSynchronizeTimeout != settings.SingleGuestSynchronizeTimeout)
			{
				SingleGuestSynchronizeTimeout = settings.SingleGuestSynchronizeTimeout.Value;
			}

			if (settings.GetCommandsTimeout.HasValue && GetCommandsTimeout != settings.GetCommandsTimeout)
			{
				GetCommandsTimeout = settings.GetCommandsTimeout.Value;
			}

			if (settings.SynchronizeTtl.HasValue && SynchronizeTtl != settings.SynchronizeTtl)
			{
				SynchronizeTtl = settings.SynchronizeTtl.Value;
			}

			if (settings.SentDataExpirationPeriod.HasValue && SentDataExpirationPeriod != settings.SentDataExpirationPeriod)
			{
				SentDataExpirationPeriod = settings.SentDataExpirationPeriod.Value;
			}

			// Because of the HasValue check, an explicit false can still turn the flag off, while
			// a missing field leaves it alone.
			if (settings.UseHttpSync.HasValue && UseHttpSync != settings.UseHttpSync)
			{
				UseHttpSync = settings.UseHttpSync.Value;
			}

			if (settings.TimeSynchronizeTimeout.HasValue && TimeSynchronizeTimeout != settings.TimeSynchronizeTimeout)
			{
				TimeSynchronizeTimeout = settings.TimeSynchronizeTimeout.Value;
			}

			if (settings.SingleGuestSynchronizeTtl.HasValue && SingleGuestSynchronizeTtl != settings.SingleGuestSynchronizeTtl)
			{
				SingleGuestSynchronizeTtl = settings.SingleGuestSynchronizeTtl.Value;
			}

			if (settings.OfflinePeriod.HasValue && OfflinePeriod != settings.OfflinePeriod)
			{
				OfflinePeriod = settings.OfflinePeriod.Value;
			}

			if (settings.ComboAutoPickEnabled.HasValue && ComboAutoPickEnabled != settings.ComboAutoPickEnabled)
			{
				ComboAutoPickEnabled = settings.ComboAutoPickEnabled.Value;
			}

			// Updates only this manager's value; nothing here tells a time resynchronizer about
			// the new interval.
			if (settings.ResyncIntervalInSeconds.HasValue && ResyncIntervalInSeconds != settings.ResyncIntervalInSeconds)
			{
				ResyncIntervalInSeconds = settings.ResyncIntervalInSeconds.Value;
			}
		}
	}
}
