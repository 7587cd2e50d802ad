/*
 * Region persistence scoped to an organization: lists regions not deleted, creates or updates one
 * by external id, name and optional external revision, and logically deletes all of them.
 */
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Ѕин регионов
	/// </summary>
	public interface IRegionRepository : IRepository<Region>
	{
		IList<Region> GetAllNotDeletedByOrganization(ISession session, Organization organization);

		Region CreateOrUpdate(ISession session, Organization organization, string externalId, string name, long? externalRevision);

		void LogicalDeleteAllByOrganization(ISession session, Organization organization);
	}
}
