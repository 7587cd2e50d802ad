/*
 * Describes a magnetic card by id, track and number. The card can be tied to a guest by
 * main-server id, by POS id, or by neither. The deletion flag and both guest ids are optional in
 * the data contract.
 */
using MessagePack;
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject()]
    public class MagnetCard : IPosGuestLinkedEntity
    {
        [DataMember(Name = "id", IsRequired = true)]
        [Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "track", IsRequired = true)]
        [Key(1)]
        public string Track { get; set; }

        [DataMember(Name = "number", IsRequired = true)]
        [Key(2)]
        public string Number { get; set; }

        [DataMember(Name = "mainServerGuestId", IsRequired = false)]
        [Key(3)]
        public Guid? MainServerGuestId { get; set; }

        [DataMember(Name = "posGuestId", IsRequired = false)]
        [Key(4)]
        public Guid? PosGuestId { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = false)]
        [Key(5)]
        public bool IsDeleted { get; set; }

        [IgnoreMember]
        [IgnoreDataMember]
        public Guid MainServerGuestIdOrThrow
        {
            get
            {
                // Excluded from both serializers, this accessor returns the main-server guest id.
                // It throws NullReferenceException when that id is null, for callers that require
                // it to be set.
                return MainServerGuestId ?? throw new NullReferenceException($"{nameof(MainServerGuestId)} is not defined.");
            }
        }
    }
}
