/*
 * Revision-tracked repository of networks, looked up by name, external id or company id, where
 * each lookup may return null; it also produces the next external id, lists networks available for
 * inclusion and renames a network.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface INetworkRepository : IRevisionRepository<BO.Network>
	{
		[CanBeNull]
		BO.Network TryGetByName([NotNull]ISession session, [NotNull]string name);

		[NotNull]
		string GetNextExternalId([NotNull] ISession session);

		[CanBeNull]
		BO.Network TryGetByExternalId([NotNull] ISession session, [NotNull] string externalId);

		[CanBeNull]
		BO.Network TryGetByCompanyId([NotNull] ISession session, short companyId);

		[NotNull,ItemNotNull]
		IList<BO.Network> GetAvailableForInclusion([NotNull] ISession session);

		BO.Network RenameNetwork([NotNull]ISession session, [NotNull]BO.Network network, string newName);
	}
}
