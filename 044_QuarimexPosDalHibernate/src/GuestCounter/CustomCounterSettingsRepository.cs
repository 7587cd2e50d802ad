using System.Linq;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate.DAL;

using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate.GuestCounter
{
    /// <summary>
    /// Репозиторий для CustomCounterSettings
    /// </summary>
    public class CustomCounterSettingsRepository : CachingRepository<CustomCounterSettings>, ICustomCounterSettingsRepository
    {
        ///<summary>
        /// Конструктор
        ///</summary>
        public CustomCounterSettingsRepository(IRepository<CustomCounterSettings> repository)
            : base(repository)
        {
        }

        /// <summary>
        /// Проверяет, готов ли счетчик
        /// </summary>
        /// <param name="period">Период в кэше, для которого проверяется готовность</param>
        public bool IsCounterReady(ISession session, CounterPeriod period)
        {
            var existing = GetCache(session);
            // True only when a cached setting for the period exists and is Ready; no setting for
            // the period gives false.
            return existing.Values.Any(x => (x.Period == period) && (x.Readiness == CounterReadiness.Ready));
        }

        /// <summary>
        /// Получить значение для счетчика
        /// </summary>
        public int GetValue(ISession session, CounterPeriod period)
        {
            // First throws when no cached setting has this period, so callers should check
            // IsCounterReady or know the setting exists.
            return GetCache(session).Values.First(x => x.Period == period).Value;
        }
    }
}
