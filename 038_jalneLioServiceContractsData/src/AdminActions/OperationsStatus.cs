/*
 * Set of on/off flags for the main operations: guest, nomenclature and city exchanges, UI
 * sections, report uploads and POS sync, plus blocked-notification flags for push and for several
 * kinds of SMS, and it implements IBlockedNotificationFlags. It is a data contract only, with no
 * protobuf attributes, so it travels over the data contract path alone.
 */
using System.Runtime.Serialization;
using jalneLio.Common;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	/// <summary>
	/// Флаги состояния основных операций в braratro.BIZ
	/// </summary>
	[DataContract]
	public class OperationsStatus : IBlockedNotificationFlags
	{
		[DataMember]
		public bool GuestsExchangeIsEnabled { get; set; }

		[DataMember]
		public bool NomenclatureExchangeIsEnabled { get; set; }

		[DataMember]
		public bool CitiesExchangeIsEnabled { get; set; }

		[DataMember]
		public bool GuestsUiIsEnabled { get; set; }

		[DataMember]
		public bool TransactionsUiIsEnabled { get; set; }

		[DataMember]
		public bool SystemEventsUiIsEnabled { get; set; }

		[DataMember]
		public bool ReportsUiIsEnabled { get; set; }

		[DataMember]
		public bool UploadReportsIsEnabled { get; set; }

		[DataMember]
		public bool PosSyncIsEnabled { get; set; }

		/// <summary>
		/// From here on, true means blocked, the reverse of the IsEnabled flags above.
		/// </summary>
		[DataMember]
		public bool BlockedPushNotificationsAll { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsAll { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsOther { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsApi { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsTransaction { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsSubscription { get; set; }
		[DataMember]
		public bool BlockedSmsNotificationsDelivery { get; set; }
	}
}
