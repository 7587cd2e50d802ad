/*
 * Turns a domain certificate activation transaction into its server DTO, which carries only the
 * id, creation time and certificate id plus the common fields. A null transaction or a missing
 * certificate id throws ArgumentNullException.
 */
using System;
using Quarimex.Pos.Domain.BO.Transaction;
using CertificateActivationTransactionDto = Quarimex.Server.Contracts.Data.Synchronize.Transaction.CertificateActivationTransaction;

namespace Quarimex.Pos.Converters.Transaction
{
	internal static class CertificateActivationTransactionConverter
	{
		public static CertificateActivationTransactionDto ToApiDto(this CertificateActivationTransaction transaction)
		{
			if (transaction == null)
			{
				throw new ArgumentNullException(nameof(transaction));
			}
			if (!transaction.CertificateId.HasValue)
			{
				throw new ArgumentNullException(nameof(transaction.CertificateId));
			}
			var result = new CertificateActivationTransactionDto(transaction.Id, transaction.CreatedOn, transaction.CertificateId.Value);
			TransactionConverter.FillCommonFields(result, transaction);
			return result;
		}
	}
}
