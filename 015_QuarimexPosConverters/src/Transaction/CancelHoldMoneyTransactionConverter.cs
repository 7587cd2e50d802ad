/*
 * Converts a domain cancel-hold-money transaction into the server's lightweight transaction DTO.
 * Type-specific fields go through the constructor, and the shared fields are filled by
 * TransactionConverter.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using TransactionDtos = Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace Quarimex.Pos.Converters.Transaction
{
    internal static class CancelHoldMoneyTransactionConverter
    {
        public static TransactionDtos.LightweightTransaction ToApiDto(this CancelHoldMoneyTransaction transaction)
        {
            // The wallet must also be loaded, because its Id is read below.
            if (transaction is null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            var transactionApi = new TransactionDtos.CancelHoldMoneyTransaction
            (
                transaction.Id,
                transaction.ParentTransactionId,
                transaction.Wallet.Id,
                transaction.Sum,
                transaction.CreatedOn
            );
            // The shared fields are filled after construction, and Count is set afterwards, so an
            // assignment inside the helper cannot be what ends up in Count.
            TransactionConverter.FillCommonFields(transactionApi, transaction);
            transactionApi.Count = transaction.Count;
            return transactionApi;
        }
    }
}
