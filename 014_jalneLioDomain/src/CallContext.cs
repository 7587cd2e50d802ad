/*
 * Carries the database session and the organization, network and company that a request runs for.
 * From these it lazily derives a pattern organization, that organization's legal entity, and the
 * currency settings. Instances come only from the static factories: the Create overloads load
 * missing pieces through repositories, while CreateFromCache builds detached entities from cached
 * data and supplies the pattern organization and CRM id up front. The lazy loaders read the
 * Session property when they are first evaluated, so calling SetSession before first access
 * changes which session loads them. CreateLogger tags log entries with the organization-or-network
 * id, the POS server id and a CRM id when one is available.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;
using NHibernate;
using Brarovo.Framework.Common.Currency;

namespace jalneLio.Domain
{
    public sealed class CallContext : IOrganizationAndNetworkLinkedEntity, IOrganizationOrNetworkIdContext
    {
        /// <summary>
        /// Has a private setter and is replaced only through SetSession. The lazy loaders below
        /// read this property at evaluation time, not the session passed to the constructor.
        /// </summary>
        public ISession Session { get; private set; }

        public Guid OrganizationOrNetworkId => OrganizationOrNetwork.Id;

        /// <summary>
        /// The lazy values form a chain: currency, minimumDenomination and decimalPartLength read
        /// patternOrganizationLegalEntity, which reads patternOrganization. Touching any of them
        /// resolves everything before it in the chain. Lazy&lt;T&gt; built from a factory alone
        /// uses the thread-safe ExecutionAndPublication mode, so each value is computed once.
        /// </summary>
        private readonly Lazy<Organization> patternOrganization;
        private readonly Lazy<LegalEntity> patternOrganizationLegalEntity;
        private readonly Lazy<decimal> minimumDenomination;
        private readonly Lazy<int> decimalPartLength;
        private readonly Lazy<ICurrency> currency;

        /// <summary>
        /// The flag is kept apart from the value so that a null CRM id coming from the cache still
        /// counts as cached, and CreateLogger does not fall back to Organization.CrmId.
        /// </summary>
        private readonly string cachedOrganizationCrmId;
        private readonly bool hasCachedOrganizationCrmId;

        // Идея состоит в том, чтобы кроме Organization и Network не инкапуслировать ничего лишнего.
        public Organization Organization { get; }
        /// <summary>
        /// Organization is null when the context was built without one, for example from an
        /// OrganizationOrNetwork that has only a network. This property turns that case into an
        /// immediate exception.
        /// </summary>
        public Organization OrganizationOrThrow => Organization ?? throw new NullReferenceException("Organization is null.");
        public Network Network { get; }
        public OrganizationOrNetwork OrganizationOrNetwork { get; }
        public Company Company { get; }
        public DaldeZaLoginEntry BizLoginEntry { get; }
        /// <summary>
        /// The first read may query the database through Session; later reads return the stored
        /// value.
        /// </summary>
        public Organization PatternOrganization => patternOrganization.Value;
        public LegalEntity PatternOrganizationLegalEntity => patternOrganizationLegalEntity.Value;
        [PublicAPI]
        public decimal MinimumDenomination => minimumDenomination.Value;
        [PublicAPI]
        public int DecimalPartLength => decimalPartLength.Value;
        public ICurrency Currency => currency.Value;

        /// <summary>
        /// Id, в котором был запрос. Если запрос пришел от нового сервера, id сервера будет указан здесь.
        /// </summary>
        public Guid? PosServerId { get; }
                
        /// <summary>
        /// Null unless a tracker was passed to one of the overloads that accept it.
        /// </summary>
        public ITimeoutTracker TimeoutTracker { get; }
        
        /// <summary>
        /// Builds logger with encapsulated organization id field.
        /// </summary>
        public EntityIdBasedLogger<Guid> CreateLogger(ILog log, string area)
        {
            // Every logger is keyed by the organization-or-network id, whether or not an
            // organization is set.
            var logger = new EntityIdBasedLogger<Guid>(log, "{organizationId}", OrganizationOrNetwork.Id, area);
            if (PosServerId != null)
            {
                logger.AddField("posId", PosServerId.ToString());
            }

            // CRM id priority: the cached value (even when null), then Organization, then the
            // pattern organization, but only if it is already loaded. The IsValueCreated check
            // means logging never triggers a database load.
            if (hasCachedOrganizationCrmId)
            {
                logger.AddField("crmId", cachedOrganizationCrmId);
            }
            else if (Organization != null)
            {
                logger.AddField("crmId", Organization.CrmId);
            }
            else if (patternOrganization.IsValueCreated)
            {
                logger.AddField("crmId", patternOrganization.Value.CrmId);
            }
            
            return logger;
        }

        /// <summary>
        /// Создает лог с названием метода.
        /// </summary>
        /// <param name="log">Лог для записи в него</param>
        /// <param name="area">Область действия: откуда вызван метод. Обычно - имя класса</param>
        /// <param name="method">Метод для логгирования. Обычно - имя метода</param>
        /// <returns>Лог для данного метода</returns>
        public EntityIdBasedLogger<Guid> CreateLogger(ILog log, string area, string method)
        {
            // Builds the area logger first and then adds the method field, so the entry carries
            // every field of the shorter overload.
            var logger = CreateLogger(log, area);
            logger.AddField("method", method);
            return logger;
        }

        /// <summary>
        /// Создает контекст для организации (и сети, в которой она состоит, при ее наличии)
        /// </summary>
        /// <param name="session">Сессия БД</param>
        /// <param name="organizationId">Идентификатор организации</param>
        /// <param name="bizLoginEntry">Пользователь, от имени которого выполняется запрос</param>
        /// <returns>Созданный контекст</returns>
        public static CallContext Create(ISession session, Guid organizationId, DaldeZaLoginEntry bizLoginEntry = null)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            // Loads the organization and hands it to the overload that resolves its network.
            var organization = Repositories.Organization.GetById(session, organizationId);
            return Create(session, organization, bizLoginEntry);
        }

        /// <summary>
        /// Создает контекст по организации (и сети, в которой она состоит, при ее наличии)
        /// </summary>
        /// <param name="session">Сессия БД</param>
        /// <param name="organization">Организация</param>
        /// <param name="bizLoginEntry">Пользователь, от имени которого выполняется запрос</param>
        /// <returns>Созданный контекст</returns>
        public static CallContext Create(ISession session, Organization organization, DaldeZaLoginEntry bizLoginEntry = null)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // The network found here, possibly none, goes to the main overload. That overload sets
            // no POS server id and no timeout tracker.
            var network = Repositories.OrganizationNetworkBinding.TryGetNetworkIfAttached(session, organization);
            return Create(session, organization, network, bizLoginEntry, null);
        }
        /// <summary>
        /// Splits the pair back into organization and network. The session is checked in the main
        /// overload, not here.
        /// </summary>
        public static CallContext Create(ISession session, OrganizationOrNetwork organizationOrNetwork, DaldeZaLoginEntry bizLoginEntry = null)
        {
            return Create(session, organizationOrNetwork.Organization, organizationOrNetwork.Network, bizLoginEntry, null, null);
        }
        /// <summary>
        /// Only the session is checked. A null organization is accepted, leaving Organization null
        /// and the pattern organization resolved from the network.
        /// </summary>
        public static CallContext Create(
            ISession session,
            Organization organization,
            Network network,
            DaldeZaLoginEntry bizLoginEntry = null,
            Guid? posServerId = null,
            ITimeoutTracker timeoutTracker = null)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            return new CallContext(session, organization, network, bizLoginEntry, posServerId, timeoutTracker);
        }

        /// <summary>
        /// Builds the context from cached data without going through repositories. All four
        /// reference arguments are required.
        /// </summary>
        public static CallContext CreateFromCache(
            ISession session,
            IOrganization organization,
            OrganizationOrNetworkInfo organizationOrNetwork,
            IOrganization patternOrganization,
            DaldeZaLoginEntry bizLoginEntry = null,
            Guid? posServerId = null,
            ITimeoutTracker timeoutTracker = null)
        {
            if (session == null)
                throw new ArgumentNullException(nameof(session));

            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            if (organizationOrNetwork == null)
                throw new ArgumentNullException(nameof(organizationOrNetwork));

            if (patternOrganization == null)
                throw new ArgumentNullException(nameof(patternOrganization));

            // The company is built with only its id and organization-or-network id set, so any
            // other company data is absent on cached contexts.
            var company = new Company
            {
                Id = organization.CompanyId,
                OrganizationOrNetworkId = organizationOrNetwork.Id,
            };
            company.OnLoad();

            var cachedOrganization = OrganizationExtended.CreateCachedReference(organization, company);
            cachedOrganization.OnLoad();

            // A network is built only when the cached info names one. It takes its name from that
            // info, an empty second argument and the synthetic company.
            var cachedNetwork = organizationOrNetwork.NetworkId == null
                ? null
                : new Network(organizationOrNetwork.Name, string.Empty, company)
                {
                    Id = organizationOrNetwork.NetworkId.Value
                };
            cachedNetwork?.OnLoad();

            // When the pattern is the organization itself, the same instance is reused. Example:
            // both ids equal X, so PatternOrganization and Organization are one object, and OnLoad
            // below runs on it a second time.
            var cachedPatternOrganization = patternOrganization.Id == organization.Id
                ? cachedOrganization
                : OrganizationExtended.CreateCachedReference(patternOrganization, company);
            cachedPatternOrganization.OnLoad();

            // Passes the synthetic company so the constructor does not derive one, and sets the
            // cached-CRM-id flag even when organization.CrmId is null.
            return new CallContext(
                session,
                cachedOrganization,
                cachedNetwork,
                bizLoginEntry,
                posServerId,
                timeoutTracker,
                company,
                cachedPatternOrganization,
                organization.CrmId,
                hasCachedOrganizationCrmId: true);
        }

        /// <summary>
        /// Every factory funnels into this constructor. The optional trailing parameters are used
        /// only by CreateFromCache.
        /// </summary>
        private CallContext(
            ISession session,
            Organization organization,
            Network network,
            DaldeZaLoginEntry bizLoginEntry,
            Guid? posServerId,
            ITimeoutTracker timeoutTracker,
            Company company = null,
            Organization cachedPatternOrganization = null,
            string cachedOrganizationCrmId = null,
            bool hasCachedOrganizationCrmId = false)
        {
            // Built first because Company falls back to OrganizationOrNetwork.Company when no
            // company is passed.
            OrganizationOrNetwork = new OrganizationOrNetwork(organization, network);

            Company = company ?? OrganizationOrNetwork.Company;
            Session = session;
            Organization = organization;
            Network = network;
            BizLoginEntry = bizLoginEntry;

            this.cachedOrganizationCrmId = cachedOrganizationCrmId;
            this.hasCachedOrganizationCrmId = hasCachedOrganizationCrmId;

            // Resolution order: the cached pattern if given; otherwise, with a network, the
            // network's pattern organization loaded through Session; otherwise the organization
            // itself. Example: an organization with no network and no cache gives
            // PatternOrganization == Organization.
            patternOrganization = new Lazy<Organization>(() => cachedPatternOrganization ?? (network != null
                ? Repositories.OrganizationNetworkBinding.GetPatternOrganizationForNetwork(Session, network.Id)
                : Organization));

            // Loads the legal entity by the pattern organization's LegalEntityId through the
            // current Session, on first access only.
            patternOrganizationLegalEntity = new Lazy<LegalEntity>(() => Repositories.LegalEntity.GetById(Session, PatternOrganization.LegalEntityId));

            // ICurrency ничего не обращается к БД, поэтому обращение к нему разрешено вне потока
            currency = new Lazy<ICurrency>(() => PatternOrganizationLegalEntity.GetCurrency());
            // Minimum denomination and decimal part length also come from the pattern
            // organization's legal entity, so the first read of either can cause both lazy
            // database loads.
            minimumDenomination = new Lazy<decimal>(() => PatternOrganizationLegalEntity.MinimumDenomination);
            decimalPartLength = new Lazy<int>(() => PatternOrganizationLegalEntity.DecimalPartLength);

            PosServerId = posServerId;
            TimeoutTracker = timeoutTracker;
        }

        /// <summary>
        /// Сессия меняется на ходу, т.к. создается контекст на каждый запрос со своей сессией
        /// </summary>
        public void SetSession(ISession session)
        {
            // Swapping the session affects only lazy values not yet evaluated; values already
            // loaded stay tied to the earlier session's results.
            Session = session;
        }
    }
}
