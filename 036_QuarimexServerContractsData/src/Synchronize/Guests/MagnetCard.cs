/*
 * Describes a magnetic card by id, track and number, tied to a guest through a main-server guest
 * id, a POS guest id or both, as an IPosGuestLinkedEntity.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class MagnetCard : IPosGuestLinkedEntity
    {
        [DataMember(Name = "id", IsRequired = true)]
        [MessagePack.Key(0)]
        public Guid Id { get; set; }

        [DataMember(Name = "track", IsRequired = true)]
        [MessagePack.Key(1)]
        public string Track { get; set; }

        [DataMember(Name = "number", IsRequired = true)]
        [MessagePack.Key(2)]
        public string Number { get; set; }

        [DataMember(Name = "mainServerGuestId", IsRequired = false)]
        [MessagePack.Key(3)]
        public Guid? MainServerGuestId { get; set; }

        [DataMember(Name = "posGuestId", IsRequired = false)]
        [MessagePack.Key(4)]
        public Guid? PosGuestId { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = false)]
        [MessagePack.Key(5)]
        public bool IsDeleted { get; set; }
    }
}
