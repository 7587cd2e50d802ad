/*
 * Links a guest to the guest who referred them, by id, for data contract and MessagePack transfer.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    /// <summary>
    /// Контракт привязки заказа к приведшему гостю.
    /// </summary>
    [DataContract]
    [MessagePackObject]
    public class GuestReferrer
    {
        public GuestReferrer()
        {
        }

        public GuestReferrer(Guid guestId, Guid referrerId)
        {
            GuestId = guestId;
            ReferrerId = referrerId;
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "guestid")]
        public Guid GuestId { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "referrerId")]
        public Guid? ReferrerId { get; set; }
    }
}
