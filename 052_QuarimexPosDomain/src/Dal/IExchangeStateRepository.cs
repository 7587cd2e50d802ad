/*
 * Reads and saves an exchange state object looked up by guest id.
 */
using Quarimex.Pos.Domain.BO;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IExchangeStateRepository
	{
		ExchangeState Get(Guid guestId);

		void Save(ExchangeState state);
	}
}
