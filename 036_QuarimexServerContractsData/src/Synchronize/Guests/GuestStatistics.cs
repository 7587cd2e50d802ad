/*
 * Sends per-guest statistics keyed by main-server id: the first and last processed order dates, a
 * 64-bit categories mask and the registration source. The constructor converts the two dates to
 * strings itself, and protected setters keep the values as built.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class GuestStatistics
    {
        public GuestStatistics()
        {
            
        }

        public GuestStatistics(Guid mainServerId, DateTime? lastProcessedOrderDate, DateTime? firstProcessedOrderDate, long categoriesMask, SourceOfChange registrationSource)
        {
            MainServerId = mainServerId;
            // Drops the time of day and writes a two-digit day, a two-digit month and a four-digit
            // year separated by dots, for example "05.03" followed by the year. The invariant
            // culture keeps the format the same on any machine, and a null date gives a null
            // string.
            LastProcessedOrderDateString = lastProcessedOrderDate?.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            FirstProcessedOrderDateString = firstProcessedOrderDate?.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            CategoriesMask = categoriesMask;
            RegistrationSource = registrationSource;
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "mainServerId")]
        public Guid MainServerId { get; protected set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "lastProcessedOrderDateString", IsRequired = false)]
        public string LastProcessedOrderDateString { get; protected set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "firstProcessedOrderDateString", IsRequired = false)]
        public string FirstProcessedOrderDateString { get; protected set; }

        [MessagePack.Key(3)]
        [DataMember(Name = "categoriesMask", IsRequired = false)]
        public long CategoriesMask { get; protected set; }

        [MessagePack.Key(4)]
        [DataMember(Name = "registrationSource", IsRequired = false)]
        public SourceOfChange RegistrationSource { get; protected set; }
    }
}
