/*
 * Transaction with a settable, optional external transaction Guid.
 */
using System;

namespace jalneLio.Domain.BO.Transaction
{
	public interface IWithExternalIdTransaction
	{
		Guid? ExternalTransactionId { get; set; }
	}
}
