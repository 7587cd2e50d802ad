/*
 * Holds one guest's subscription record for company export, with counters and dates. Its nine
 * fields are offered by name through an ordered name list, a value switch and a type table kept in
 * step. No column-name override is given.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using jalneLio.Service.Contracts.Data;

    [DataContract]
    public class GuestSubscription : CompanyExportDataContract
    {
        [DataMember]
        public Guid PrivateLoginInfoId { get; set; }

        [DataMember]
        public Guid SubscriptionId { get; set; }

        /// <summary>
        /// MessagesCounter and FailedAttempts are carried as plain ints. This contract neither
        /// changes nor range-checks them.
        /// </summary>
        [DataMember]
        public int MessagesCounter { get; set; }

        /// <summary>
        /// Nullable, unlike WhenSubscribed: null when no date is set, otherwise a boxed DateTime.
        /// </summary>
        [DataMember]
        public DateTime? LastMessageDate { get; set; }

        [DataMember]
        public Boolean IsExcluded { get; set; }

        [DataMember]
        public int FailedAttempts { get; set; }

        /// <summary>
        /// A non-nullable DateTime, so an unset value reads as DateTime.MinValue, not null.
        /// </summary>
        [DataMember]
        public DateTime WhenSubscribed { get; set; }

        /// <summary>
        /// Reads are direct and have no side effects. An unlisted name such as "Subscription"
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(PrivateLoginInfoId):
                    return PrivateLoginInfoId;
                case nameof(SubscriptionId):
                    return SubscriptionId;
                case nameof(MessagesCounter):
                    return MessagesCounter;
                case nameof(LastMessageDate):
                    return LastMessageDate;
                case nameof(IsExcluded):
                    return IsExcluded;
                case nameof(FailedAttempts):
                    return FailedAttempts;
                case nameof(WhenSubscribed):
                    return WhenSubscribed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }

        /// <summary>
        /// Sets the order of the nine names returned by GetPropertyNames.
        /// </summary>
        private static readonly string[] propertyNames = new[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(PrivateLoginInfoId),
            nameof(SubscriptionId),
            nameof(MessagesCounter),
            nameof(LastMessageDate),
            nameof(IsExcluded),
            nameof(FailedAttempts),
            nameof(WhenSubscribed)
        };

        public override string[] GetPropertyNames() => propertyNames;
        /// <summary>
        /// LastMessageDate is the only nullable type here. PrivateLoginInfoId and SubscriptionId
        /// are plain Guids, so they never read as null.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes =
            new Dictionary<string, Type>
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(PrivateLoginInfoId), typeof(Guid) },
                { nameof(SubscriptionId), typeof(Guid) },
                { nameof(MessagesCounter), typeof(int) },
                { nameof(LastMessageDate), typeof(DateTime?) },
                { nameof(IsExcluded), typeof(Boolean) },
                { nameof(FailedAttempts), typeof(int) },
                { nameof(WhenSubscribed), typeof(DateTime) }
            };

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes() =>
            PropertyTypes;
    }
}
