/*
 * Root of the transaction hierarchy, holding only an id and a creation time. Its KnownType list
 * tells DataContractSerializer which concrete subclasses may appear where this type or a derived
 * base is declared, and its Union list gives MessagePack a number for each subclass so polymorphic
 * values round-trip.
 */
using MessagePack;
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    // Every concrete subclass needs an entry here to be read back through a base-typed member; the
    // DataContract serializer rejects a subclass that is not listed.
    [DataContract, KnownType(typeof(ChangeCounterValueTransaction)), KnownType(typeof(AbortOrderTransaction))
     , KnownType(typeof(CancelPayFromWalletTransaction)), KnownType(typeof(CancelPayFromCertificateTransaction))
     , KnownType(typeof(CancelRefillWalletFromOrderTransaction)), KnownType(typeof(CloseOrderTransaction))
     , KnownType(typeof(DiscountSumTransaction)), KnownType(typeof(PayFromWalletTransaction))
     , KnownType(typeof(PayFromCertificateTransaction)), KnownType(typeof(RefillWalletFromOrderTransaction))
     , KnownType(typeof(RefundTransaction)), KnownType(typeof(RemoveGuestCategoryTransaction))
     , KnownType(typeof(ResetOrderTransaction)), KnownType(typeof(SetGuestCategoryTransaction))
     , KnownType(typeof(CertificateActivationTransaction)), KnownType(typeof(CouponActivationTransaction))
     , KnownType(typeof(SendSmsTransaction)), KnownType(typeof(SendPushTransaction))
     , KnownType(typeof(SendWalletNotificationTransaction)), KnownType(typeof(CouponDeactivationTransaction))
     , KnownType(typeof(HoldMoneyTransaction)), KnownType(typeof(CancelHoldMoneyTransaction))
     , KnownType(typeof(WelcomeBonusTransaction))]
    [Union(1, typeof(ChangeCounterValueTransaction)), Union(2, typeof(AbortOrderTransaction))
     , Union(3, typeof(CancelPayFromWalletTransaction)), Union(4, typeof(CancelPayFromCertificateTransaction))
     , Union(5, typeof(CancelRefillWalletFromOrderTransaction)), Union(6, typeof(CloseOrderTransaction))
     , Union(7, typeof(DiscountSumTransaction)), Union(8, typeof(PayFromWalletTransaction))
     , Union(9, typeof(PayFromCertificateTransaction)), Union(10, typeof(RefillWalletFromOrderTransaction))
     , Union(11, typeof(RefundTransaction)), Union(12, typeof(RemoveGuestCategoryTransaction))
     , Union(13, typeof(ResetOrderTransaction)), Union(14, typeof(SetGuestCategoryTransaction))
     , Union(15, typeof(CertificateActivationTransaction)), Union(16, typeof(CouponActivationTransaction))
     , Union(17, typeof(SendSmsTransaction)), Union(18, typeof(CouponDeactivationTransaction))
     , Union(19, typeof(HoldMoneyTransaction)), Union(20, typeof(CancelHoldMoneyTransaction))
     , Union(21, typeof(WelcomeBonusTransaction)), Union(22, typeof(SendPushTransaction))
     , Union(23, typeof(SendWalletNotificationTransaction))]
    public abstract class LightweightTransaction
    {
        protected LightweightTransaction(Guid id, DateTimeOffset createdOn)
        {
            Id = id;
            CreatedOn = createdOn;
        }

        protected LightweightTransaction()
        {
        }
        // Protected setter: only the constructor, subclasses and serializers assign the id.
        [DataMember(Name = "id")]
        public Guid Id { get; protected set; }

        [DataMember(Name = "createdOn")]
        public DateTimeOffset CreatedOn { get; protected set; }
    }
}
