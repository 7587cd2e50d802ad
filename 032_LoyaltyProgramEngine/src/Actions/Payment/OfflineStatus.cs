/*
 * Snapshot of a point of sale's connection state that tells whether it counts as offline and
 * whether that offline period is still tolerated. Every derived value is measured from CheckTime,
 * which the factory methods fix at creation, so the answers do not change as time passes
 * afterwards.
 */
using System;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Actions.Payment
{
	public class OfflineStatus : IAppendableToStringBuilder
	{
		public DateTime CheckTime { get; private set; }

		public DateTime? LastExchangeDate { get; private set; }

		public TimeSpan NoExchangeThreshold { get; private set; }

		public TimeSpan SupportedOfflinePeriod { get; private set; }

		public DateTime? LastFailDate { get; private set; }

		public bool? IsProblemProcessingRequest { get; private set; }

		/// <summary>
		/// Outside a maintenance window, the POS is offline when no exchange is recorded or the
		/// last one is older than NoExchangeThreshold. During maintenance, a recorded exchange
		/// means offline only when request processing is flagged as a problem, and no recorded
		/// exchange means offline.
		/// </summary>
		public bool IsOffline
		{
			get
			{
				if (!MaintenanceOnMain)
				{
					return !LastExchangeDate.HasValue || ((CheckTime - LastExchangeDate.Value) > NoExchangeThreshold);
				}

				if (LastExchangeDate.HasValue)
					return IsProblemProcessingRequest.HasValue && IsProblemProcessingRequest.Value;

				return true;
			}
		}

		/// <summary>
		/// E.g. with threshold 60 s, supported 3600 s and the last exchange 120 s ago, the POS is
		/// offline but supported; at 4000 s it is unsupported. With no exchange date the period is
		/// zero, so the status is not unsupported unless SupportedOfflinePeriod is negative.
		/// </summary>
		public bool IsOfflineNotSupported => IsOffline && NoExchangePeriod > SupportedOfflinePeriod;

		public TimeSpan NoExchangePeriod => LastExchangeDate == null ? TimeSpan.Zero : (CheckTime - LastExchangeDate.Value);

		public bool IsPosSettingsAbsent { get; private set; }

		public bool MaintenanceOnMain { get; private set; }

		private OfflineStatus()
		{
		}

		/// <summary>
		/// No exchange date and maximal thresholds make IsOffline true while IsOfflineNotSupported
		/// stays false.
		/// </summary>
		public static OfflineStatus CreateStandalone()
		{
			return new OfflineStatus
			{
				CheckTime = SystemTime.Now,
				LastExchangeDate = null,
				NoExchangeThreshold = TimeSpan.MaxValue,
				SupportedOfflinePeriod = TimeSpan.MaxValue
			};
		}

		public static OfflineStatus Create(DateTime? lastExchangeDate, TimeSpan threshold, TimeSpan supportedOfflinePeriod, DateTime? lastFailDate, bool? isProblemProcessingRequest, bool isPosSettingsAbsent, bool maintenanceOnMain)
		{
			return new OfflineStatus
			{
				CheckTime = SystemTime.Now,
				LastExchangeDate = lastExchangeDate,
				NoExchangeThreshold = threshold,
				SupportedOfflinePeriod = supportedOfflinePeriod,
				LastFailDate = lastFailDate,
				IsProblemProcessingRequest = isProblemProcessingRequest,
				IsPosSettingsAbsent = isPosSettingsAbsent,
				MaintenanceOnMain = maintenanceOnMain
			};
		}

		public override string ToString()
		{
			return AppendToStringBuilder(new StringBuilder()).ToString();
		}

		public StringBuilder AppendToStringBuilder(StringBuilder sb)
		{
			var onlineString = IsOffline
				? "OFFLINE"
				: MaintenanceOnMain
					? "online while MAINTENANCE window"
					: "online";

			// The int cast truncates to whole seconds, giving e.g. "OFFLINE, no exchange for 120
			// s".
			return sb.Append(onlineString)
				.Append(", no exchange for ")
				.Append(((int) NoExchangePeriod.TotalSeconds).ToString())
				.Append(" s");
		}
	}
}
