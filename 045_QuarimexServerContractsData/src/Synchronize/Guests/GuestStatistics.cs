/*
 * Carries per-guest order statistics keyed by the main-server guest id: last and first processed
 * order dates, a categories mask and the registration source. The constructor turns both dates
 * into day-only strings. Protected setters leave later changes to deserialization or subclasses.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract]
	[MessagePack.MessagePackObject()]
	public class GuestStatistics
	{
		public GuestStatistics() { }

		public GuestStatistics(Guid mainServerId, DateTime? lastProcessedOrderDate,
			DateTime? firstProcessedOrderDate, long categoriesMask, SourceOfChange registrationSource)
		{
			MainServerId = mainServerId;
			CategoriesMask = categoriesMask;
			// Drops the time part and formats with the invariant culture as two-digit day,
			// two-digit month and four-digit year, dot separated, so output does not vary with
			// locale. A null date stays null through the ?. operator.
			LastProcessedOrderDateString = lastProcessedOrderDate?.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			FirstProcessedOrderDateString = firstProcessedOrderDate?.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
			RegistrationSource = registrationSource;
		}

		[DataMember(Name = "mainServerId")]
		[Key(0)]
		public Guid MainServerId { get; protected set; }

		[DataMember(Name = "lastProcessedOrderDateString", IsRequired = false)]
		[Key(1)]
		public string LastProcessedOrderDateString { get; protected set; }

		[DataMember(Name = "firstProcessedOrderDateString", IsRequired = false)]
		[Key(2)]
		public string FirstProcessedOrderDateString { get; protected set; }

		[DataMember(Name = "categoriesMask", IsRequired = false)]
		[Key(3)]
		public long CategoriesMask { get; protected set; }

		[DataMember(Name = "registrationSource", IsRequired = false)]
		[Key(4)]
		public SourceOfChange RegistrationSource { get; protected set; }
	}
}
