/*
 * Wraps an NHibernate session and loads the organization settings singleton from it only on first
 * read, caching it for later reads. Instances come only from Create, which rejects a null session.
 */
using System;
using System.Threading;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Hibernate;
using NHibernate;

namespace Quarimex.Pos.Host
{
    public sealed class CallContext
    {
        public ISession Session { get; set; }

        public OrganizationSettings OrganizationSettings
        {
            get { return this.organizationSettingsHolder.Value; }
        }

        private readonly Lazy<OrganizationSettings> organizationSettingsHolder;

        public static CallContext Create(ISession session)
        {
            if(session == null)
            {
                throw new ArgumentNullException("session");
            }

            return new CallContext(session);
        }

        private CallContext(ISession session)
        {
            this.Session = session;
            // PublicationOnly lets concurrent first reads each run the query, and the first result
            // to finish is kept. The lambda reads Session when it runs, so replacing Session
            // before the first access changes which session is queried.
            this.organizationSettingsHolder = new Lazy<OrganizationSettings>(() => this.Session.GetSingleton<OrganizationSettings>(), LazyThreadSafetyMode.PublicationOnly);
        }
    }
}
