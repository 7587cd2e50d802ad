/*
 * Base transaction contract: a Guid id, creation time with offset and a type, plus company
 * ownership through the inherited interfaces.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	public interface ITransaction : ICompanyEntity, ICompanyIdLinkedEntity
	{
		Guid Id { get; }

		DateTimeOffset CreatedOn { get; }

		TransactionType TransactionType { get; }
	}
}
