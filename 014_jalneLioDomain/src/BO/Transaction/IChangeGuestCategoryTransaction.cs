/*
 * Transaction that changes one guest category for one specific login info, both referenced by
 * Guid.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Transaction
{
	public interface IChangeGuestCategoryTransaction : ITransaction, ICompanyEntity, ICompanyIdLinkedEntity
	{
		Guid GuestCategoryId { get; }

		Guid SpecificLoginInfoId { get; }
	}
}
