/*
 * Holds a set of boolean switches plus one string, marked for [Serializable], DataContract and
 * protobuf. Every member is optional and has protobuf tags 1 to 16. The class also implements
 * IBlockedNotificationFlags from jalneLio.Common. SMS blocking is split into an all switch and
 * switches for each kind.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class HeavyOperationsSettings : IBlockedNotificationFlags
    {
        /// <summary>
        /// Tags 1 to 16 are each member's wire identity, so changing or reusing a number makes
        /// earlier serialized data read into the wrong property.
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        public bool ExchangeGuests { get; set; }
        
        [DataMember]
        [ProtoMember(2)]
        public bool ExchangeNomenclature { get; set; }
        
        [DataMember]
        [ProtoMember(3)]
        public bool ShowGuests { get; set; }
        
        [DataMember]
        [ProtoMember(4)]
        public bool ShowTransactions { get; set; }
        
        [DataMember]
        [ProtoMember(5)]
        public bool ShowEvents { get; set; }
        
        [DataMember]
        [ProtoMember(6)]
        public bool ShowReports { get; set; }
        
        [DataMember]
        [ProtoMember(7)]
        public bool UploadReportsToExternalStorage { get; set; }
        
        /// <summary>
        /// This is the only member that is not a boolean. It carries organization ids as one
        /// string, and nothing here checks its format.
        /// </summary>
        [DataMember]
        [ProtoMember(8)]
        public string ExcludedOrganizationIds { get; set; }

        [DataMember]
        [ProtoMember(9)]
        public bool ExchangeCities { get; set; }

        /// <summary>
        /// Push blocking has a single switch, while SMS has an all switch at tag 11 and a switch
        /// for each kind at tags 12 to 16.
        /// </summary>
        [DataMember]
        [ProtoMember(10)]
        public bool BlockedPushNotificationsAll { get; set; }

        [DataMember]
        [ProtoMember(11)]
        public bool BlockedSmsNotificationsAll { get; set; }

        [DataMember]
        [ProtoMember(12)]
        public bool BlockedSmsNotificationsOther { get; set; }

        [DataMember]
        [ProtoMember(13)]
        public bool BlockedSmsNotificationsApi { get; set; }

        [DataMember]
        [ProtoMember(14)]
        public bool BlockedSmsNotificationsTransaction { get; set; }

        [DataMember]
        [ProtoMember(15)]
        public bool BlockedSmsNotificationsSubscription { get; set; }

        [DataMember]
        [ProtoMember(16)]
        public bool BlockedSmsNotificationsDelivery { get; set; }
    }
}
