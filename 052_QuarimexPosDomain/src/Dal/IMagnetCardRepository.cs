/*
 * Card storage that can check whether a track and number are available for a guest.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.DAL;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IMagnetCardRepository : IRepository<MagnetCard>
	{
		/// <summary>
		/// On a false result the out parameter carries the reason text.
		/// </summary>
		bool IsAvailable(string track, string number, Guid? guestId, out string reason);
	}
}
