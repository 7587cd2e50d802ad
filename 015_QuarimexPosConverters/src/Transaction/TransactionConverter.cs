/*
 * Turns domain transactions into server synchronization transactions. ToApiDtoAbstract is the
 * entry point: it tests the runtime type of a domain transaction against a fixed list of
 * subclasses and hands it to the matching per-type converter, which returns a
 * LightweightTransaction. The two FillCommonFields overloads copy the fields that several
 * transaction kinds share from a domain transaction onto an existing contract object, one for
 * Transaction contracts and one for CertificateTransaction contracts.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
    public static class TransactionConverter
    {
        /// <summary>
        /// Although it is an extension on the DTO, data flows from the domain transaction into the
        /// DTO. Both arguments must be non-null.
        /// </summary>
        public static void FillCommonFields(this Quarimex.Server.Contracts.Data.Synchronize.Transaction.Transaction dto, global::Quarimex.Pos.Domain.BO.Transaction.Transaction transaction)
        {
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }
            if (transaction == null) {
                throw new ArgumentNullException("transaction");
            }
            dto.Description = transaction.Description;
            // Both guest ids come from the same Guest object. A transaction with no guest sets
            // both ids to null instead of throwing.
            dto.MainServerGuestId = transaction.Guest?.MainServerId;
            dto.PosGuestId = transaction.Guest?.Id;
            dto.LoyaltyProgramCode = transaction.LoyaltyProgramCode;
            dto.OrderId = transaction.OrderId;
            dto.Source = transaction.Source;
            dto.MarketingCampaignId = transaction.MarketingCampaignId;
        }

        /// <summary>
        /// For certificate DTOs, only the two guest ids and the order id are copied. Description,
        /// program code, source and campaign id are left untouched.
        /// </summary>
        public static void FillCommonFields(this Quarimex.Server.Contracts.Data.Synchronize.Transaction.CertificateTransaction dto, global::Quarimex.Pos.Domain.BO.Transaction.Transaction transaction)
        {
            if (dto == null) {
                throw new ArgumentNullException("dto");
            }
            if (transaction == null) {
                throw new ArgumentNullException("transaction");
            }
            // A transaction without a CertificateId is rejected before anything is written to the
            // DTO.
            if (!transaction.CertificateId.HasValue) {
                // The missing value is reported as an ArgumentNullException naming the
                // CertificateId property.
                throw new ArgumentNullException("CertificateId");
            }
            dto.MainServerGuestId = transaction.Guest?.MainServerId;
            dto.PosGuestId = transaction.Guest?.Id;
            dto.OrderId = transaction.OrderId;
        }

        /// <summary>
        /// Dispatches on the runtime type of the transaction. The checks run top to bottom and the
        /// first match wins, so if one listed type derived from another, the derived type would
        /// have to come earlier or the base converter would handle it. For example, a
        /// CloseOrderTransaction fails the first six checks and goes to
        /// CloseOrderTransactionConverter.
        /// </summary>
        public static Quarimex.Server.Contracts.Data.Synchronize.Transaction.LightweightTransaction ToApiDtoAbstract(this global::Quarimex.Pos.Domain.BO.Transaction.Transaction transaction)
        {
            if (transaction == null) {
                throw new ArgumentNullException("transaction");
            }
            // Each step uses an as-cast followed by a null check: a failed cast yields null and
            // control falls through to the next type.
            WelcomeBonusTransaction welcomeBonusTransaction = transaction as WelcomeBonusTransaction;
            if (welcomeBonusTransaction != null) {
                return WelcomeBonusTransactionConverter.ToApiDto(welcomeBonusTransaction);
            }
            ChangeCounterValueTransaction changeCounterValueTransaction = transaction as ChangeCounterValueTransaction;
            if (changeCounterValueTransaction != null) {
                return ChangeCounterValueTransactionConverter.ToApiDto(changeCounterValueTransaction);
            }
            AbortOrderTransaction abortOrderTransaction = transaction as AbortOrderTransaction;
            if (abortOrderTransaction != null) {
                return AbortOrderTransactionConverter.ToApiDto(abortOrderTransaction);
            }
            CancelPayFromBalanceTransaction cancelPayFromBalanceTransaction = transaction as CancelPayFromBalanceTransaction;
            if (cancelPayFromBalanceTransaction != null) {
                return CancelPayFromBalanceTransactionConverter.ToApiDto(cancelPayFromBalanceTransaction);
            }
            CancelRefillWalletFromOrderTransaction cancelRefillWalletFromOrderTransaction = transaction as CancelRefillWalletFromOrderTransaction;
            if (cancelRefillWalletFromOrderTransaction != null) {
                return CancelRefillWalletFromOrderTransactionConverter.ToApiDto(cancelRefillWalletFromOrderTransaction);
            }
            CertificateActivationTransaction certificateActivationTransaction = transaction as CertificateActivationTransaction;
            if (certificateActivationTransaction != null) {
                return CertificateActivationTransactionConverter.ToApiDto(certificateActivationTransaction);
            }
            CloseOrderTransaction closeOrderTransaction = transaction as CloseOrderTransaction;
            if (closeOrderTransaction != null) {
                return CloseOrderTransactionConverter.ToApiDto(closeOrderTransaction);
            }
            DiscountSumTransaction discountSumTransaction = transaction as DiscountSumTransaction;
            if (discountSumTransaction != null) {
                return DiscountSumTransactionConverter.ToApiDto(discountSumTransaction);
            }
            PayFromBalanceTransaction payFromBalanceTransaction = transaction as PayFromBalanceTransaction;
            if (payFromBalanceTransaction != null) {
                // PayFromBalanceTransaction is handled by PayFromWalletTransactionConverter, whose
                // name differs from the transaction type's.
                return PayFromWalletTransactionConverter.ToApiDto(payFromBalanceTransaction);
            }
            RefillWalletFromOrderTransaction refillWalletFromOrderTransaction = transaction as RefillWalletFromOrderTransaction;
            if (refillWalletFromOrderTransaction != null) {
                return RefillWalletFromOrderTransactionConverter.ToApiDto(refillWalletFromOrderTransaction);
            }
            RemoveGuestCategoryTransaction removeGuestCategoryTransaction = transaction as RemoveGuestCategoryTransaction;
            if (removeGuestCategoryTransaction != null) {
                return RemoveGuestCategoryTransactionConverter.ToApiDto(removeGuestCategoryTransaction);
            }
            ResetOrderTransaction resetOrderTransaction = transaction as ResetOrderTransaction;
            if (resetOrderTransaction != null) {
                return ResetOrderTransactionConverter.ToApiDto(resetOrderTransaction);
            }
            SetGuestCategoryTransaction setGuestCategoryTransaction = transaction as SetGuestCategoryTransaction;
            if (setGuestCategoryTransaction != null) {
                return SetGuestCategoryTransactionConverter.ToApiDto(setGuestCategoryTransaction);
            }
            SendSmsTransaction sendSmsTransaction = transaction as SendSmsTransaction;
            if (sendSmsTransaction != null) {
                return SendSmsTransactionConverter.ToApiDto(sendSmsTransaction);
            }
            SendPushTransaction sendPushTransaction = transaction as SendPushTransaction;
            if (sendPushTransaction != null) {
                return SendPushTransactionConverter.ToApiDto(sendPushTransaction);
            }
            CouponActivationTransaction couponActivationTransaction = transaction as CouponActivationTransaction;
            if (couponActivationTransaction != null) {
                return CouponActivationTransactionConverter.ToApiDto(couponActivationTransaction);
            }
            CouponDeactivationTransaction couponDeactivationTransaction = transaction as CouponDeactivationTransaction;
            if (couponDeactivationTransaction != null) {
                return CouponDeactivationTransactionConverter.ToApiDto(couponDeactivationTransaction);
            }
            // The hold and cancel-hold types are the last ones tested, so they are reached only
            // after every earlier type has failed to match.
            HoldMoneyTransaction holdMoneyTransaction = transaction as HoldMoneyTransaction;
            if (holdMoneyTransaction != null) {
                return HoldMoneyTransactionConverter.ToApiDto(holdMoneyTransaction);
            }
            CancelHoldMoneyTransaction cancelHoldMoneyTransaction = transaction as CancelHoldMoneyTransaction;
            if (cancelHoldMoneyTransaction != null) {
                return CancelHoldMoneyTransactionConverter.ToApiDto(cancelHoldMoneyTransaction);
            }
            // Any subclass not listed above ends here, including one added without a matching
            // branch. The message includes the runtime type name so the unhandled kind can be
            // identified.
            throw new ArgumentOutOfRangeException("Unexpected transaction: " + transaction.GetType().Name);
        }
    }
}
