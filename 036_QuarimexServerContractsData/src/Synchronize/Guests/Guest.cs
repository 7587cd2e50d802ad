/*
 * Models a guest record exchanged between the main server and POS terminals, carrying identity,
 * contact details, bonus balance, wallets and a deletion flag. A guest can be known by a
 * main-server id, a POS id or both, and each factory method starts a guest from one side with only
 * that id and a phone set. In the data contract form the registration date travels as a string,
 * and the obsolete members are kept there but skipped by MessagePack.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using MessagePack;
using Brarovo.Framework.Common;
using Guid = System.Guid;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class Guest
    {
        public Guest()
        {
        }

        public static Guest CreateGuestFromPos(Guid id, string phone)
        {
            // MainServerId stays null, and the caller fills in the rest.
            return new Guest { PosId = id, Phone = phone };
        }

        public static Guest CreateGuestFromMain(Guid id, string phone)
        {
            // PosId stays null here.
            return new Guest { MainServerId = id, Phone = phone };
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "mainServerId")]
        public Guid? MainServerId { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "posId")]
        public Guid? PosId { get; set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [MessagePack.Key(3)]
        [DataMember(Name = "lastName")]
        public string LastName { get; set; }

        [MessagePack.Key(4)]
        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [MessagePack.Key(5)]
        [DataMember(Name = "email")]
        public string Email { get; set; }

        [MessagePack.Key(6)]
        [DataMember(Name = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Во избежание искажений данных из-за разных часовых поясов, передаем дату рождения без времени, строкой в <see cref="BirthdayString"/>.
        /// </summary>
        [IgnoreMember]
        [Obsolete("Во избежание искажений данных из-за разных часовых поясов, передаем дату рождения без времени, строкой в BirthdayString.")]
        [DataMember(Name = "birthday")]
        public DateTime? Birthday { get; set; }

        [MessagePack.Key(7)]
        [DataMember(Name = "birthdayString", IsRequired = false)]
        public string BirthdayString { get; set; }

        /// <summary>
        /// Has a MessagePack key but no data contract member; the data contract form reaches it
        /// only through RegisteredDateString.
        /// </summary>
        [MessagePack.Key(8)]
        public DateTime? RegisteredDate { get; set; }

        [MessagePack.Key(9)]
        [DataMember(Name = "registeredDate", IsRequired = false)]
        private string RegisteredDateString
        {
            get { return DateTimeUtils.Parse(RegisteredDate); }
            set { RegisteredDate = DateTimeUtils.ParseNullableDateTime(value); }                
        }

        [MessagePack.Key(10)]
        [DataMember(Name = "sex")]
        public Sex Sex { get; set; }

        /// <summary>
        /// Привязки к категориям передаем отдельно для новых посов: BatchedSynchronizeResponse.CategoryBindings
        /// </summary>
        [IgnoreMember]
        [DataMember(Name = "guestCategories")]
        [Obsolete("Привязки к категориям передаем отдельно для новых посов: BatchedSynchronizeResponse.CategoryBindings")]
        public Guid[] GuestCategories { get; set; }

        [MessagePack.Key(11)]
        [DataMember(Name = "bonusBalance")]
        public decimal BonusBalance { get; set; }

        [MessagePack.Key(12)]
        [DataMember(Name = "wallets")]
        public UserWallet[] Wallets { get; set; }

        [MessagePack.Key(13)]
        [DataMember(Name = "findFaceId")]
        public string FindFaceId { get; set; }

        [MessagePack.Key(14)]
        [DataMember(Name = "referrerId")]
        public Guid? ReferrerId { get; set; }

        [MessagePack.Key(15)]
        [DataMember(Name = "isDeleted")]
        public bool IsDeleted { get; set; }
    }
}
