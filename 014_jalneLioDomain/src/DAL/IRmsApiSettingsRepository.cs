/*
 * Key-JSON settings for the RMS API that carry revisions, so callers can read the maximum revision
 * and fetch settings by a known one.
 */
using System.Collections.Generic;
using NHibernate;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	public interface IRmsApiSettingsRepository : IKeyJsonValueRepository<RmsApiSetting>
	{
		long GetMaxRevision(ISession session);
		ICollection<RmsApiSetting> GetByMaxKnownRevision(ISession session, long maxKnownRevision);
	}
}
