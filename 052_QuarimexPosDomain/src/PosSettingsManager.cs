/*
 * Holds synchronization, timeout and combo settings in memory and applies updates delivered as
 * server commands. ApplyCommand deserializes the command's JSON into PosSettingsParameters and,
 * for each nullable setting the command carries, compares it with the stored backing field and
 * writes it through the public property only when it differs. Every property setter logs the old
 * and new value as a warning before storing, and the GuestsBatchSize setter also raises
 * GuestsBatchSizeUpdated with the new value. Settings absent from a command keep their current
 * values.
 */
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using jalneLio.Common;
using jalneLio.Common.Logging;
using System;

namespace Quarimex.Pos.Domain
{
	/// <summary>
	/// Until a command or setter changes them, the int settings are 0, the TimeSpan settings are
	/// TimeSpan.Zero and the flags are false.
	/// </summary>
	public class PosSettingsManager
	{
		/// <summary>
		/// Logger obtained per instance; every setter writes its change through it at warning
		/// level.
		/// </summary>
		private readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PosSettingsManager), null);

		/// <summary>
		/// Backing fields are read directly by ApplyCommand for comparison, so that check neither
		/// logs nor raises events.
		/// </summary>
		private int guestsBatchSize;

		private TimeSpan offlineThreshold;

		private int synchronizeTimeout;

		private int singleGuestSynchronizeTimeout;

		private int getCommandsTimeout;

		private int synchronizeTtl;

		private TimeSpan sentDataExpirationPeriod;

		private bool useHttpSync;

		private int timeSynchronizeTimeout;

		private int singleGuestSynchronizeTtl;

		private TimeSpan offlinePeriod;

		private bool comboAutoPickEnabled;

		private int resyncIntervalInSeconds;

		private bool useOnewaySync;

		public int GuestsBatchSize
		{
			get
			{
				return guestsBatchSize;
			}
			// Order matters: the old value is logged first, then the field is updated, then
			// subscribers are notified, so a handler reading GuestsBatchSize already sees the new
			// value.
			set
			{
				Log.WarnFormat("GuestsBatchSize has been changed from {0} to {1}", guestsBatchSize, value);
				guestsBatchSize = value;
				// The null-conditional call makes a change with no subscribers a plain assignment;
				// setting the property directly raises the event even when the value is unchanged.
				this.GuestsBatchSizeUpdated?.Invoke(value);
			}
		}

		/// <summary>
		/// Raised only from the GuestsBatchSize setter; the other settings have no change event.
		/// </summary>
		public event Action<int> GuestsBatchSizeUpdated;

		public TimeSpan OfflineThreshold
		{
			get
			{
				return offlineThreshold;
			}
			// Same log-then-store pattern as GuestsBatchSize, without an event; the remaining
			// setters below follow it too.
			set
			{
				Log.WarnFormat("OfflineThreshold has been changed from {0} to {1}", offlineThreshold, value);
				offlineThreshold = value;
			}
		}

		public int SynchronizeTimeout
		{
			get
			{
				return synchronizeTimeout;
			}
			set
			{
				Log.WarnFormat("SynchronizeTimeout has been changed from {0} to {1}", synchronizeTimeout, value);
				synchronizeTimeout = value;
			}
		}

		public int SingleGuestSynchronizeTimeout
		{
			get
			{
				return singleGuestSynchronizeTimeout;
			}
			set
			{
				Log.WarnFormat("SingleGuestSynchronizeTimeout has been changed from {0} to {1}", singleGuestSynchronizeTimeout, value);
				singleGuestSynchronizeTimeout = value;
			}
		}

		public int GetCommandsTimeout
		{
			get
			{
				return getCommandsTimeout;
			}
			set
			{
				Log.WarnFormat("GetCommandsTimeout has been changed from {0} to {1}", getCommandsTimeout, value);
				getCommandsTimeout = value;
			}
		}

		public int SynchronizeTtl
		{
			get
			{
				return synchronizeTtl;
			}
			set
			{
				Log.WarnFormat("SynchronizeTtl has been changed from {0} to {1}", synchronizeTtl, value);
				synchronizeTtl = value;
			}
		}

		public TimeSpan SentDataExpirationPeriod
		{
			get
			{
				return sentDataExpirationPeriod;
			}
			set
			{
				Log.WarnFormat("SentDataExpirationPeriod has been changed from {0} to {1}", sentDataExpirationPeriod, value);
				sentDataExpirationPeriod = value;
			}
		}

		public bool UseHttpSync
		{
			get
			{
				return useHttpSync;
			}
			set
			{
				Log.WarnFormat("UseHttpSync has been changed from {0} to {1}", useHttpSync, value);
				useHttpSync = value;
			}
		}

		public int TimeSynchronizeTimeout
		{
			get
			{
				return timeSynchronizeTimeout;
			}
			set
			{
				Log.WarnFormat("TimeSynchronizeTimeout has been changed from {0} to {1}", timeSynchronizeTimeout, value);
				timeSynchronizeTimeout = value;
			}
		}

		public int SingleGuestSynchronizeTtl
		{
			get
			{
				return singleGuestSynchronizeTtl;
			}
			set
			{
				Log.WarnFormat("SingleGuestSynchronizeTtl has been changed from {0} to {1}", singleGuestSynchronizeTtl, value);
				singleGuestSynchronizeTtl = value;
			}
		}

		public TimeSpan OfflinePeriod
		{
			get
			{
				return offlinePeriod;
			}
			set
			{
				Log.WarnFormat("OfflinePeriod has been changed from {0} to {1}", offlinePeriod, value);
				offlinePeriod = value;
			}
		}

		public bool ComboAutoPickEnabled
		{
			get
			{
				return comboAutoPickEnabled;
			}
			set
			{
				Log.WarnFormat("ComboAutoPickEnabled has been changed from {0} to {1}", comboAutoPickEnabled, value);
				comboAutoPickEnabled = value;
			}
		}

		public int ResyncIntervalInSeconds
		{
			get
			{
				return resyncIntervalInSeconds;
			}
			set
			{
				Log.WarnFormat("ResyncIntervalInSeconds has been changed from {0} to {1}", resyncIntervalInSeconds, value);
				resyncIntervalInSeconds = value;
			}
		}

		public bool UseOnewaySync
		{
			get
			{
				return useOnewaySync;
			}
			set
			{
				Log.WarnFormat("UseOnewaySync has been changed from {0} to {1}", useOnewaySync, value);
				useOnewaySync = value;
			}
		}

		/// <summary>
		/// Applies each setting in a fixed order. A setting changes only when the command carries a
		/// value that differs from the stored field. Example: SynchronizeTimeout is 30; a command
		/// with 30 changes nothing, a command with 60 logs "changed from 30 to 60" and stores 60,
		/// and a command without the field leaves 30.
		/// </summary>
		public void ApplyCommand(ServerCommand command)
		{
			// A JSON payload that fails to parse throws here, before any setting has been changed.
			PosSettingsParameters posSettingsParameters = command.CommandParametersJson.FromJson<PosSettingsParameters>();
			int? guestsBatchSize = posSettingsParameters.GuestsBatchSize;
			if (guestsBatchSize.HasValue)
			{
				int currentGuestsBatchSize = this.guestsBatchSize;
				guestsBatchSize = posSettingsParameters.GuestsBatchSize;
				// Compares against the field, not the property, so an equal value skips the
				// setter, its warning and GuestsBatchSizeUpdated.
				if (currentGuestsBatchSize != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.GuestsBatchSize;
					GuestsBatchSize = guestsBatchSize.Value;
				}
			}
			// TimeSpan settings use the same rule; for example a current 00:05:00 with an incoming
			// 00:05:00 is left alone.
			TimeSpan? offlineThreshold = posSettingsParameters.OfflineThreshold;
			if (offlineThreshold.HasValue)
			{
				TimeSpan currentOfflineThreshold = this.offlineThreshold;
				offlineThreshold = posSettingsParameters.OfflineThreshold;
				if (!(currentOfflineThreshold == offlineThreshold.GetValueOrDefault() && offlineThreshold.HasValue))
				{
					offlineThreshold = posSettingsParameters.OfflineThreshold;
					OfflineThreshold = offlineThreshold.Value;
				}
			}
			// The guestsBatchSize local is reused from here on as scratch space for every nullable
			// int setting; it no longer refers to the batch size.
			guestsBatchSize = posSettingsParameters.SynchronizeTimeout;
			if (guestsBatchSize.HasValue)
			{
				int currentSynchronizeTimeout = synchronizeTimeout;
				guestsBatchSize = posSettingsParameters.SynchronizeTimeout;
				if (currentSynchronizeTimeout != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.SynchronizeTimeout;
					SynchronizeTimeout = guestsBatchSize.Value;
				}
			}
			guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTimeout;
			if (guestsBatchSize.HasValue)
			{
				int currentSingleGuestSynchronizeTimeout = singleGuestSynchronizeTimeout;
				guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTimeout;
				if (currentSingleGuestSynchronizeTimeout != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTimeout;
					SingleGuestSynchronizeTimeout = guestsBatchSize.Value;
				}
			}
			guestsBatchSize = posSettingsParameters.GetCommandsTimeout;
			if (guestsBatchSize.HasValue)
			{
				int currentGetCommandsTimeout = getCommandsTimeout;
				guestsBatchSize = posSettingsParameters.GetCommandsTimeout;
				if (currentGetCommandsTimeout != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.GetCommandsTimeout;
					GetCommandsTimeout = guestsBatchSize.Value;
				}
			}
			guestsBatchSize = posSettingsParameters.SynchronizeTtl;
			if (guestsBatchSize.HasValue)
			{
				int currentSynchronizeTtl = synchronizeTtl;
				guestsBatchSize = posSettingsParameters.SynchronizeTtl;
				if (currentSynchronizeTtl != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.SynchronizeTtl;
					SynchronizeTtl = guestsBatchSize.Value;
				}
			}
			// The offlineThreshold local is likewise reused for SentDataExpirationPeriod and later
			// OfflinePeriod.
			offlineThreshold = posSettingsParameters.SentDataExpirationPeriod;
			if (offlineThreshold.HasValue)
			{
				TimeSpan currentSentDataExpirationPeriod = sentDataExpirationPeriod;
				offlineThreshold = posSettingsParameters.SentDataExpirationPeriod;
				if (!(currentSentDataExpirationPeriod == offlineThreshold.GetValueOrDefault() && offlineThreshold.HasValue))
				{
					offlineThreshold = posSettingsParameters.SentDataExpirationPeriod;
					SentDataExpirationPeriod = offlineThreshold.Value;
				}
			}
			bool? useHttpSync = posSettingsParameters.UseHttpSync;
			// currentFlag holds the stored value of whichever bool setting is being compared, and
			// useHttpSync is reused for ComboAutoPickEnabled and UseOnewaySync below.
			bool currentFlag;
			if (useHttpSync.HasValue)
			{
				currentFlag = this.useHttpSync;
				useHttpSync = posSettingsParameters.UseHttpSync;
				if (currentFlag != useHttpSync.GetValueOrDefault() || !useHttpSync.HasValue)
				{
					useHttpSync = posSettingsParameters.UseHttpSync;
					UseHttpSync = useHttpSync.Value;
				}
			}
			guestsBatchSize = posSettingsParameters.TimeSynchronizeTimeout;
			if (guestsBatchSize.HasValue)
			{
				int currentTimeSynchronizeTimeout = timeSynchronizeTimeout;
				guestsBatchSize = posSettingsParameters.TimeSynchronizeTimeout;
				if (currentTimeSynchronizeTimeout != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.TimeSynchronizeTimeout;
					TimeSynchronizeTimeout = guestsBatchSize.Value;
				}
			}
			guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTtl;
			if (guestsBatchSize.HasValue)
			{
				int currentSingleGuestSynchronizeTtl = singleGuestSynchronizeTtl;
				guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTtl;
				if (currentSingleGuestSynchronizeTtl != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.SingleGuestSynchronizeTtl;
					SingleGuestSynchronizeTtl = guestsBatchSize.Value;
				}
			}
			offlineThreshold = posSettingsParameters.OfflinePeriod;
			if (offlineThreshold.HasValue)
			{
				TimeSpan currentOfflinePeriod = offlinePeriod;
				offlineThreshold = posSettingsParameters.OfflinePeriod;
				if (!(currentOfflinePeriod == offlineThreshold.GetValueOrDefault() && offlineThreshold.HasValue))
				{
					offlineThreshold = posSettingsParameters.OfflinePeriod;
					OfflinePeriod = offlineThreshold.Value;
				}
			}
			useHttpSync = posSettingsParameters.ComboAutoPickEnabled;
			if (useHttpSync.HasValue)
			{
				currentFlag = comboAutoPickEnabled;
				useHttpSync = posSettingsParameters.ComboAutoPickEnabled;
				if (currentFlag != useHttpSync.GetValueOrDefault() || !useHttpSync.HasValue)
				{
					useHttpSync = posSettingsParameters.ComboAutoPickEnabled;
					ComboAutoPickEnabled = useHttpSync.Value;
				}
			}
			// ResyncIntervalInSeconds follows the same int rule, using the shared scratch local.
			guestsBatchSize = posSettingsParameters.ResyncIntervalInSeconds;
			if (guestsBatchSize.HasValue)
			{
				int currentResyncIntervalInSeconds = resyncIntervalInSeconds;
				guestsBatchSize = posSettingsParameters.ResyncIntervalInSeconds;
				if (currentResyncIntervalInSeconds != guestsBatchSize.GetValueOrDefault() || !guestsBatchSize.HasValue)
				{
					guestsBatchSize = posSettingsParameters.ResyncIntervalInSeconds;
					ResyncIntervalInSeconds = guestsBatchSize.Value;
				}
			}
			// Last setting applied; if earlier setters throw, later ones are not reached.
			useHttpSync = posSettingsParameters.UseOnewaySync;
			if (useHttpSync.HasValue)
			{
				currentFlag = useOnewaySync;
				useHttpSync = posSettingsParameters.UseOnewaySync;
				if (currentFlag != useHttpSync.GetValueOrDefault() || !useHttpSync.HasValue)
				{
					useHttpSync = posSettingsParameters.UseOnewaySync;
					UseOnewaySync = useHttpSync.Value;
				}
			}
		}
	}
}
