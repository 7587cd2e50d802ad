/*
 * Generic base for controllers that forward calls to a service object of type T, held in Service,
 * which derived classes may replace. Its settings check matches the non-generic base, except that
 * organization settings come from OrganizationSettingsManager.TryGetSettings rather than from a
 * session singleton.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using NHibernate;

namespace Quarimex.Pos.Host
{
    public abstract class BaseQuarimexController<T>
    {
        /// <summary>
        /// Static fields of a generic type are separate for each closed type, so each T gets its
        /// own logger.
        /// </summary>
        protected static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(BaseQuarimexController<T>));

        public T Service { get; protected set; }

        protected BaseQuarimexController(T service)
        {
            Service = service;
        }

        protected void ValidateSettings(ISession session)
        {
            if (session.TryGetSingleton<PosSettings>() == null)
            {
                throw new BusinessProcessException("PosSettings does not exist. Check your connection settings with POS.", Resources.PosSettingsDoesNotExist);
            }

            if (OrganizationSettingsManager.TryGetSettings(session) == null)
            {
                throw new BusinessProcessException("OrganizationSettings does not exist. You need to run POS synchronization at first.", Resources.SynchronizationIsRequired);
            }
        }
    }
}
