/*
 * Carries POS synchronization settings as nullable values, with null passing through when a
 * setting is not given. Three settings arrive as strings and are parsed into TimeSpan values in
 * the constructor. The internal setters keep these values fixed after construction for code
 * outside this assembly.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "posSettingsParameters")]
	public sealed class PosSettingsParameters : CommandParameters
	{
		/// <summary>
		/// Copies the integer and boolean arguments as they are. Each TimeSpan is assigned only
		/// when its string parses; otherwise that property stays null.
		/// </summary>
		public PosSettingsParameters(int? guestsBatchSize, string offlineThreshold, int? synchronizeTimeout, int? singleGuestSynchronizeTimeout, int? getCommandsTimeout, int? synchronizeTtl, string sentDataExpirationPeriod, bool? useHttpSync, int? timeSynchronizeTimeout, int? singleGuestSynchronizeTtl, string offlinePeriod, bool? comboAutoPickEnabled, int? resyncIntervalInSeconds, bool? useOnewaySync)
		{
			GuestsBatchSize = guestsBatchSize;
			// TimeSpan.TryParse accepts forms such as "00:05:00", which gives five minutes, and a
			// bare "30", which gives thirty days. A null or unparsable string, such as "abc",
			// leaves OfflineThreshold null.
			if (TimeSpan.TryParse(offlineThreshold, out var offlineThresholdTimeSpanValue))
				OfflineThreshold = offlineThresholdTimeSpanValue;
			SynchronizeTimeout = synchronizeTimeout;
			SingleGuestSynchronizeTimeout = singleGuestSynchronizeTimeout;
			GetCommandsTimeout = getCommandsTimeout;
			SynchronizeTtl = synchronizeTtl;
			// Uses the same rule: a failed parse leaves SentDataExpirationPeriod null rather than
			// throwing.
			if (TimeSpan.TryParse(sentDataExpirationPeriod, out var sentDataExpirationPeriodTimeSpanValue))
				SentDataExpirationPeriod = sentDataExpirationPeriodTimeSpanValue;
			UseHttpSync = useHttpSync;
			TimeSynchronizeTimeout = timeSynchronizeTimeout;
			SingleGuestSynchronizeTtl = singleGuestSynchronizeTtl;
			// Uses the same rule: a failed parse leaves OfflinePeriod null rather than throwing.
			if (TimeSpan.TryParse(offlinePeriod, out var offlinePeriodTimeSpanValue))
				OfflinePeriod = offlinePeriodTimeSpanValue;
			ComboAutoPickEnabled = comboAutoPickEnabled;
			ResyncIntervalInSeconds = resyncIntervalInSeconds;
			UseOnewaySync = useOnewaySync;
		}

		#region Properties

		[DataMember(Name = "guestsBatchSize")]
		public int? GuestsBatchSize { get; internal set; }

		/// <summary>
		/// Serialized as a TimeSpan rather than the string the constructor received.
		/// </summary>
		[DataMember(Name = "offlineThreshold")]
		public TimeSpan? OfflineThreshold { get; internal set; }

		[DataMember(Name = "synchronizeTimeout")]
		public int? SynchronizeTimeout { get; internal set; }

		[DataMember(Name = "singleGuestSynchronizeTimeout")]
		public int? SingleGuestSynchronizeTimeout { get; internal set; }

		[DataMember(Name = "getCommandsTimeout")]
		public int? GetCommandsTimeout { get; internal set; }

		[DataMember(Name = "synchronizeTtl")]
		public int? SynchronizeTtl { get; internal set; }

		[DataMember(Name = "sentDataExpirationPeriod")]
		public TimeSpan? SentDataExpirationPeriod { get; internal set; }

		[DataMember(Name = "useHttpSync")]
		public bool? UseHttpSync { get; internal set; }

		[DataMember(Name = "timeSynchronizeTimeout")]
		public int? TimeSynchronizeTimeout { get; internal set; }

		[DataMember(Name = "singleGuestSynchronizeTtl")]
		public int? SingleGuestSynchronizeTtl { get; internal set; }

		[DataMember(Name = "offlinePeriod")]
		public TimeSpan? OfflinePeriod { get; internal set; }

		[DataMember(Name = "comboAutoPickEnabled")]
		public bool? ComboAutoPickEnabled { get; internal set; }

		[DataMember(Name = "resyncIntervalInSeconds")]
		public int? ResyncIntervalInSeconds { get; internal set; }

		[DataMember(Name = "useOnewaySync")]
		public bool? UseOnewaySync { get; internal set; }

		#endregion
	}
}
