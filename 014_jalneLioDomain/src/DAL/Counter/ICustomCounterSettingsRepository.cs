/*
 * Declares storage for custom counter settings that combines the company-linked and revision
 * repository contracts and adds two existence checks.
 */
using System;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Counter;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    public interface ICustomCounterSettingsRepository :
        ICompanyLinkedEntityRepository<CustomCounterSettings>,
        IRevisionRepository<CustomCounterSettings>
    {
        /// <summary>
        /// Both overloads take an excludeId, so a caller can look for another record with the same
        /// period, or with the same type and value, apart from the one given.
        /// </summary>
        bool Exists(ISession session, short companyId, CounterPeriod period, Guid excludeId);
        bool Exists(ISession session, short companyId, CustomCounterType counterType, int value, Guid excludeId);
    }
}
