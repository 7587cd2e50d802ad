/*
 * Pairs an NHibernate session with organization settings that are read through it lazily, so one
 * object gives access to both.
 */
using System;
using System.ServiceModel;
using System.Threading;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Deliveries;
using Quarimex.Pos.Domain.BO.Guests;
using midaRex.Pos.Synchronization.Services;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;
using NHibernate;

namespace midaRex.Pos.Common
{
    public sealed class CallContext
    {
        private readonly Lazy<OrganizationSettings> organizationSettingsHolder;

        /// <summary>
        /// Replacing Session later does not change where the settings are read from, because the
        /// loader captures the constructor's session.
        /// </summary>
        public ISession Session { get; set; }

        public OrganizationSettings OrganizationSettings
        {
            get { return organizationSettingsHolder.Value; }
        }

        public static CallContext Create(ISession session)
        {
            if (session == null) throw new ArgumentNullException("session");

            return new CallContext(session);
        }

        private CallContext(ISession session)
        {
            Session = session;
            // Settings load on the first read of OrganizationSettings. With PublicationOnly,
            // concurrent first reads may each run the loader but all see one stored value, and a
            // loader that throws is not cached, so a later read retries.
            organizationSettingsHolder = new Lazy<OrganizationSettings>(() => OrganizationSettingsManager.GetSettings(session), LazyThreadSafetyMode.PublicationOnly);
        }
    }
}
