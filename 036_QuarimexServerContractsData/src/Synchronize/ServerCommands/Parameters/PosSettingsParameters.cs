/*
 * Holds nullable settings that the server sets, where a null member carries no value. The
 * constructor receives three members as strings and parses them into TimeSpan values. It copies
 * the rest through unchanged.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System;
using System.Runtime.Serialization;

/// <summary>
/// Represent specific PO settings that is set by server
/// </summary>
[DataContract(Name = "posSettingsParameters")]
public sealed class PosSettingsParameters : CommandParameters
{
	/// <summary>
	/// Only callers in code run this constructor. DataContractSerializer builds the object without
	/// it, so on that path the TimeSpan members come straight from the payload and the string
	/// parsing below never happens.
	/// </summary>
	public PosSettingsParameters(int? guestsBatchSize, string offlineThreshold,
		int? synchronizeTimeout, int? singleGuestSynchronizeTimeout, int? getCommandsTimeout,
		int? synchronizeTtl, string sentDataExpirationPeriod, bool? useHttpSync, int? timeSynchronizeTimeout,
		int? singleGuestSynchronizeTtl, string offlinePeriod, bool? comboAutoPickEnabled, int? resyncIntervalInSeconds)
	{
		GuestsBatchSize = guestsBatchSize;
		// TryParse turns null, empty or malformed text into null instead of throwing. For example,
		// "00:05:00" gives five minutes, "1.02:00:00" gives one day and two hours, and "abc" gives
		// null.
		OfflineThreshold = TimeSpan.TryParse(offlineThreshold, out var offlineThresholdAsTimeSpan) ? offlineThresholdAsTimeSpan : null;
		SynchronizeTimeout = synchronizeTimeout;
		SingleGuestSynchronizeTimeout = singleGuestSynchronizeTimeout;
		GetCommandsTimeout = getCommandsTimeout;
		SynchronizeTtl = synchronizeTtl;
		// Follows the same rule as OfflineThreshold: unparsable text silently leaves the value
		// null.
		SentDataExpirationPeriod = TimeSpan.TryParse(sentDataExpirationPeriod, out var sentDataExpirationPeriodAsTimeSpan)
			? sentDataExpirationPeriodAsTimeSpan
			: null;
		UseHttpSync = useHttpSync;
		TimeSynchronizeTimeout = timeSynchronizeTimeout;
		SingleGuestSynchronizeTtl = singleGuestSynchronizeTtl;
		// Parsed the same way, so a typo in the text yields null rather than an exception.
		OfflinePeriod = TimeSpan.TryParse(offlinePeriod, out var offlinePeriodAsTimeSpan)
			? offlinePeriodAsTimeSpan
			: null;
		ComboAutoPickEnabled = comboAutoPickEnabled;
		ResyncIntervalInSeconds = resyncIntervalInSeconds;
	}

	/// <summary>
	/// Internal setters let code in this assembly adjust values after construction, while callers
	/// elsewhere can only read them.
	/// </summary>
	[DataMember(Name = "guestsBatchSize")]
	public int? GuestsBatchSize { get; internal set; }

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
}
