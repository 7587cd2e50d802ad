/*
 * Program access: list all programs and fetch wallet items of given subtypes, optionally excluding
 * deleted ones.
 */
using Quarimex.Pos.Domain.BO;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IProgramRepository
	{
		IList<Program> GetAll();

		IList<WalletItem> GetWalletsByType(Guid programId, bool excludeDeleted, params Type[] subclasses);
	}
}
