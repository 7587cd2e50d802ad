/*
 * Root of the synchronized transaction hierarchy, holding only an id and a creation time. Its
 * attributes register every concrete transaction type with both serializers so a payload typed as
 * the base class can be read back as the right subclass.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	// KnownType lets the data-contract serializer accept each listed subclass where a base-class
	// value is declared; Union maps each of the same 22 types to a fixed MessagePack tag from 1 to
	// 22. A new transaction type needs both attributes and an unused tag, and existing tags must
	// not change, since the tag decides which class is built on read. For example, tag 22 is read
	// as SendPushTransaction and tag 17 as SendSmsTransaction.
	[DataContract, KnownType(typeof(ChangeCounterValueTransaction)), KnownType(typeof(AbortOrderTransaction)),
	KnownType(typeof(CancelPayFromWalletTransaction)), KnownType(typeof(CancelPayFromCertificateTransaction)),
	KnownType(typeof(CancelRefillWalletFromOrderTransaction)), KnownType(typeof(CloseOrderTransaction)),
	KnownType(typeof(DiscountSumTransaction)), KnownType(typeof(PayFromWalletTransaction)),
	KnownType(typeof(PayFromCertificateTransaction)), KnownType(typeof(RefillWalletFromOrderTransaction)),
	KnownType(typeof(RefundTransaction)), KnownType(typeof(RemoveGuestCategoryTransaction)),
	KnownType(typeof(ResetOrderTransaction)), KnownType(typeof(SetGuestCategoryTransaction)),
	KnownType(typeof(CertificateActivationTransaction)), KnownType(typeof(CouponActivationTransaction)),
	KnownType(typeof(SendSmsTransaction)), KnownType(typeof(SendPushTransaction)),
	KnownType(typeof(CouponDeactivationTransaction)),
	KnownType(typeof(HoldMoneyTransaction)), KnownType(typeof(CancelHoldMoneyTransaction)),
	KnownType(typeof(WelcomeBonusTransaction)), Union(1, typeof(ChangeCounterValueTransaction)),
	Union(2, typeof(AbortOrderTransaction)), Union(3, typeof(CancelPayFromWalletTransaction)),
	Union(4, typeof(CancelPayFromCertificateTransaction)), Union(5, typeof(CancelRefillWalletFromOrderTransaction)), Union(6, typeof(CloseOrderTransaction)),
	Union(7, typeof(DiscountSumTransaction)), Union(8, typeof(PayFromWalletTransaction)),
	Union(9, typeof(PayFromCertificateTransaction)), Union(10, typeof(RefillWalletFromOrderTransaction)),
	Union(11, typeof(RefundTransaction)), Union(12, typeof(RemoveGuestCategoryTransaction)),
	Union(13, typeof(ResetOrderTransaction)), Union(14, typeof(SetGuestCategoryTransaction)),
	Union(15, typeof(CertificateActivationTransaction)), Union(16, typeof(CouponActivationTransaction)),
	Union(17, typeof(SendSmsTransaction)), Union(18, typeof(CouponDeactivationTransaction)),
	Union(19, typeof(HoldMoneyTransaction)), Union(20, typeof(CancelHoldMoneyTransaction)),
	Union(21, typeof(WelcomeBonusTransaction)),
	Union(22, typeof(SendPushTransaction))]
	public abstract class LightweightTransaction
	{
		// Used by subclasses to set the two read-only values; the public empty constructor below
		// serves deserialization.
		protected LightweightTransaction(Guid id, DateTimeOffset createdOn)
		{
			Id = id;
			CreatedOn = createdOn;
		}

		public LightweightTransaction()
		{
		}

		// Protected setters keep Id and CreatedOn fixed after construction outside this hierarchy,
		// while the data-contract serializer still fills them.
		[DataMember(Name = "id")]
		public Guid Id { get; protected set; }

		[DataMember(Name = "createdOn")]
		public DateTimeOffset CreatedOn { get; protected set; }
	}
}
