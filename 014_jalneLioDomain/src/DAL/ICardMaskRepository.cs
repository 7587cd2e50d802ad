/*
 * Card mask repository extending IMergedToNetworkRepository, with two lookups in a supplied
 * NHibernate session: one taking an Organization, one taking a Network.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface ICardMaskRepository : IMergedToNetworkRepository<CardMask>
	{
		IList<CardMask> GetByOrganizationOrNetworkIfAttached(ISession session, Organization organization);

		IList<CardMask> GetByNetworkId(ISession session, Network network);
	}
}
