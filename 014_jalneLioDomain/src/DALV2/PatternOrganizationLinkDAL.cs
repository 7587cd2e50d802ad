using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Exceptions;
using jalneLio.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.Properties;
using jalneLio.Service.Contracts.Data.Settings;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Cached links between a company, an organization or network, and the pattern organization of
	/// the chain. Each link is indexed by three unique keys.
	/// </summary>
	public class PatternOrganizationLinkDAL : DAL<CachedPatternOrganizationLink, PatternOrganizationLink>
	{
		internal PatternOrganizationLinkDAL(
			ISessionManager sessionManager,
			ICacheConsistencyManager<PatternOrganizationLink, CachedPatternOrganizationLink> consistencyManager)
			: base(sessionManager, Repositories.PatternOrganizationLink, consistencyManager)
		{
		}

		/// <inheritdoc/>
		protected override void Reindex()
		{
			// ToDictionary throws on duplicate keys. CompanyId, OrganizationId and
			// OrganizationOrNetworkId must each be unique across all cached links, or reindexing
			// fails.
			CompanyIdIndex = Cache.Values.ToDictionary(e => e.CompanyId);
			OrganizationIdIndex = Cache.Values.ToDictionary(e => e.OrganizationId);
			OrganizationOrNetworkIdIndex = Cache.Values.ToDictionary(e => e.OrganizationOrNetworkId);

			// The custom reindex runs after the three indexes are rebuilt.
			ReindexCustom();
		}

		private Dictionary<short, CachedPatternOrganizationLink> CompanyIdIndex = new Dictionary<short, CachedPatternOrganizationLink>();
		/// <summary>
		/// Attempts to find an instance of CompanyId that matches the specified index key.
		/// </summary>
		public CachedPatternOrganizationLink TryGetByCompanyId(Int16 key)
		{
			using (EnterReadMode())
			{
				// The lock keeps the read from overlapping with Reindex replacing the index
				// dictionaries.
				return (CompanyIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Attemps to find an instance of type CachedPatternOrganizationLink that matches the provied list of parameters.
		/// </summary>
		public bool TryGetByCompanyId(Int16 key, out CachedPatternOrganizationLink value)
		{
			using (EnterReadMode())
			{
				return CompanyIdIndex.TryGetValue(key, out value);
			}
		}
		/// <summary>
		/// Retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public CachedPatternOrganizationLink GetByCompanyId(Int16 key)
		{
			// Throws InvalidOperationException instead of returning null when no link has this
			// CompanyId.
			return TryGetByCompanyId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by CompanyId = '{key}'.");
		}
		/// <summary>
		/// Returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public bool ExistsByCompanyId(Int16 key)
		{
			using (EnterReadMode())
			{
				return CompanyIdIndex.ContainsKey(key);
			}
		}
		/// <summary>
		/// Asynchronously attempts to find an instance of CompanyId that matches the specified index key.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> TryGetByCompanyIdAsync(Int16 key)
		{
			using (await EnterReadModeAsync())
			{
				return (CompanyIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Asynchronously retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> GetByCompanyIdAsync(Int16 key)
		{
			return await TryGetByCompanyIdAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by CompanyId = '{key}'.");
		}
		/// <summary>
		/// Asynchronously returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> ExistsByCompanyIdAsync(Int16 key)
		{
			using (await EnterReadModeAsync())
			{
				return CompanyIdIndex.ContainsKey(key);
			}
		}

		private Dictionary<Guid, CachedPatternOrganizationLink> OrganizationIdIndex = new Dictionary<Guid, CachedPatternOrganizationLink>();
		/// <summary>
		/// Attempts to find an instance of OrganizationId that matches the specified index key.
		/// </summary>
		public CachedPatternOrganizationLink TryGetByOrganizationId(Guid key)
		{
			using (EnterReadMode())
			{
				return (OrganizationIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Attemps to find an instance of type CachedPatternOrganizationLink that matches the provied list of parameters.
		/// </summary>
		public bool TryGetByOrganizationId(Guid key, out CachedPatternOrganizationLink value)
		{
			using (EnterReadMode())
			{
				return OrganizationIdIndex.TryGetValue(key, out value);
			}
		}
		/// <summary>
		/// Retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public CachedPatternOrganizationLink GetByOrganizationId(Guid key)
		{
			return TryGetByOrganizationId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by OrganizationId = '{key}'.");
		}
		/// <summary>
		/// Returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public bool ExistsByOrganizationId(Guid key)
		{
			using (EnterReadMode())
			{
				return OrganizationIdIndex.ContainsKey(key);
			}
		}
		/// <summary>
		/// Asynchronously attempts to find an instance of OrganizationId that matches the specified index key.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> TryGetByOrganizationIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return (OrganizationIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Asynchronously retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> GetByOrganizationIdAsync(Guid key)
		{
			return await TryGetByOrganizationIdAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by OrganizationId = '{key}'.");
		}
		/// <summary>
		/// Asynchronously returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> ExistsByOrganizationIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return OrganizationIdIndex.ContainsKey(key);
			}
		}

		private Dictionary<Guid, CachedPatternOrganizationLink> OrganizationOrNetworkIdIndex = new Dictionary<Guid, CachedPatternOrganizationLink>();
		/// <summary>
		/// Attempts to find an instance of OrganizationOrNetworkId that matches the specified index key.
		/// </summary>
		public CachedPatternOrganizationLink TryGetByOrganizationOrNetworkId(Guid key)
		{
			using (EnterReadMode())
			{
				return (OrganizationOrNetworkIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Attemps to find an instance of type CachedPatternOrganizationLink that matches the provied list of parameters.
		/// </summary>
		public bool TryGetByOrganizationOrNetworkId(Guid key, out CachedPatternOrganizationLink value)
		{
			using (EnterReadMode())
			{
				return OrganizationOrNetworkIdIndex.TryGetValue(key, out value);
			}
		}
		/// <summary>
		/// Retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public CachedPatternOrganizationLink GetByOrganizationOrNetworkId(Guid key)
		{
			return TryGetByOrganizationOrNetworkId(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by OrganizationOrNetworkId = '{key}'.");
		}
		/// <summary>
		/// Returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public bool ExistsByOrganizationOrNetworkId(Guid key)
		{
			using (EnterReadMode())
			{
				return OrganizationOrNetworkIdIndex.ContainsKey(key);
			}
		}
		/// <summary>
		/// Asynchronously attempts to find an instance of OrganizationOrNetworkId that matches the specified index key.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> TryGetByOrganizationOrNetworkIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return (OrganizationOrNetworkIdIndex.TryGetValue(key, out var value)) ? value : null;
			}
		}
		/// <summary>
		/// Asynchronously retrieves an instance of CachedPatternOrganizationLink according to the provided list of parameters.
		/// </summary>
		public async System.Threading.Tasks.Task<CachedPatternOrganizationLink> GetByOrganizationOrNetworkIdAsync(Guid key)
		{
			return await TryGetByOrganizationOrNetworkIdAsync(key) ?? throw new InvalidOperationException($"Entity of type '{nameof(CachedPatternOrganizationLink)}' not found by OrganizationOrNetworkId = '{key}'.");
		}
		/// <summary>
		/// Asynchronously returns a value that indicates whether an instance of type CachedPatternOrganizationLink with the provided key exists in the repository.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> ExistsByOrganizationOrNetworkIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return OrganizationOrNetworkIdIndex.ContainsKey(key);
			}
		}

		/// <summary>
		/// Asynchronously attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		///	or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public async System.Threading.Tasks.Task<IOrganization> TryGetPatternOrganizationOrDefaultAsync(Guid organizationOrNetworkId)
		{
			// The id is first tried as a link's OrganizationOrNetworkId. A hit returns the pattern
			// organization directly.
			var link = await TryGetByOrganizationOrNetworkIdAsync(organizationOrNetworkId);
			if (link != null)
			{
				return await DALs.Organization.TryGetByIdAsync(link.OrganizationId);
			}

			// Otherwise the id is taken as an organization id, and the chain is resolved through
			// that organization's CompanyId. The result is null when neither step finds a link.
			var organization = await DALs.Organization.TryGetByIdAsync(organizationOrNetworkId);
			if (organization == null)
			{
				return null;
			}

			link = await TryGetByCompanyIdAsync(organization.CompanyId);
			return link == null
				? null
				: await DALs.Organization.TryGetByIdAsync(link.OrganizationId);
		}

		/// <summary>
		/// Asynchronously attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		///	or by id found as OrganizationId in link table that refers to network. Throws exception if no entity found.
		/// </summary>
		public async System.Threading.Tasks.Task<IOrganization> GetPatternOrganizationOrDefaultAsync(Guid organizationOrNetworkId)
		{
			var result = await TryGetPatternOrganizationOrDefaultAsync(organizationOrNetworkId);
			return result ?? throw new InvalidOperationException($"Pattern organization was not found by organizationOrNetworkId {organizationOrNetworkId}.");
		}

		/// <summary>
		/// Attempts to return network by organization id if an organization is attached to network.
		/// Otherwise returns null.
		/// </summary>
		/// <param name="organizationId">Organization id.</param>
		public INetwork TryGetNetworkIfAttached(Guid organizationId)
		{
			var organization = DALs.Organization.GetById(organizationId);
			// Every organization is expected to have a link for its company. A missing link throws
			// instead of returning null, and an unknown organizationId also throws in GetById.
			var link = (DALs.PatternOrganizationLink.TryGetByCompanyId(organization.CompanyId)
				?? throw new InvalidOperationException($"Pattern organization link not found by companyId {organization.CompanyId}."));

			// A standalone organization's link is not a network link, so null is returned.
			if (!link.IsNetwork)
			{
				return null;
			}

			return DALs.Network.GetById(link.OrganizationOrNetworkId);
		}

		/// <summary>
		/// Attempts to retrieve network or organization instance wrapped into <see cref="OrganizationOrNetworkInfo" />.
		/// </summary>
		/// <param name="companyId">Company id.</param>
		public OrganizationOrNetworkInfo GetOrganizationOrNetwork(Int16 companyId)
		{
			// A network with this CompanyId takes priority. Otherwise the pattern organization is
			// used, which throws if none exists.
			var network = DALs.Network.TryGetByCompanyId(companyId);
			return network != null
				? new OrganizationOrNetworkInfo(network)
				: new OrganizationOrNetworkInfo(GetPatternOrganizationOrDefaultByCompanyId(companyId));
		}

		/// <summary>
		/// Attempts to return network or organization id as <see cref="OrganizationOrNetworkInfo" /> instance by company id.
		/// Returns null if network or organization doesn't exist.
		/// </summary>
		/// <param name="companyId">Company id.</param>
		public OrganizationOrNetworkInfo TryGetOrganizationOrNetwork(Int16 companyId)
		{
			var id = DALs.Company.TryGetOrganizationOrNetworkIdByCompanyId(companyId);
			return id.HasValue ? TryGetOrganizationOrNetwork(id.Value) : null;
		}

		/// <summary>
		/// Attempts to return network or organization as <see cref="OrganizationOrNetworkInfo" /> instance by id.
		/// Returns null if network or organization doesn't exist.
		/// </summary>
		/// <param name="organizationOrNetworkId">Organization or network id.</param>
		public OrganizationOrNetworkInfo TryGetOrganizationOrNetwork(Guid organizationOrNetworkId)
		{
			// The network is checked before the organization, so an id present in both resolves as
			// a network.
			var network = DALs.Network.TryGetById(organizationOrNetworkId);
			if (network != null)
			{
				return new OrganizationOrNetworkInfo(network);
			}

			var organization = DALs.Organization.TryGetById(organizationOrNetworkId);
			return organization != null
				? new OrganizationOrNetworkInfo(organization)
				: null;
		}

		/// <summary>
		/// Checks whether company exists by provided id.
		/// Returns <see cref="true" /> if network or organization exists.
		/// </summary>
		/// <param name="organizationOrNetworkId">Organization or network id.</param>
		public bool CompanyExistsByOrganizationOrNetworkId(Guid organizationOrNetworkId)
		{
			return DALs.Network.TryGetById(organizationOrNetworkId) != null ||
				DALs.Organization.TryGetById(organizationOrNetworkId) != null;
		}

		/// <summary>
		/// Attempts to get organization which is marked as pattern by network id.
		/// /// </summary>
		public IOrganization GetPatternOrganizationByNetworkId(Guid networkId)
		{
			var link = DALs.PatternOrganizationLink.GetByOrganizationOrNetworkId(networkId);
			// A link found by a standalone organization's own id is rejected, so only network ids
			// give a result.
			if (!link.IsNetwork)
			{
				throw new InvalidOperationException($"Standalone organization was obtained by provided network id = {networkId}.");
			}

			return DALs.Organization.GetById(link.OrganizationId);
		}

		/// <summary>
		/// Asynchronously attempts to get organization which is marked as pattern by network id.
		/// </summary>
		public async System.Threading.Tasks.Task<IOrganization> GetPatternOrganizationByNetworkIdAsync(Guid networkId)
		{
			var link = await DALs.PatternOrganizationLink.GetByOrganizationOrNetworkIdAsync(networkId);
			if (!link.IsNetwork)
			{
				throw new InvalidOperationException($"Standalone organization was obtained by provided network id = {networkId}.");
			}

			return await DALs.Organization.GetByIdAsync(link.OrganizationId);
		}

		/// <summary>
		/// Tries to get organization which is marked as pattern by network id.
		/// If there is a standalone organization returns <see cref="null" />.
		/// /// </summary>
		public IOrganization TryGetPatternOrganizationByNetworkId(Guid networkId)
		{
			var link = DALs.PatternOrganizationLink.TryGetByOrganizationOrNetworkId(networkId);
			return link != null && link.IsNetwork
				? DALs.Organization.TryGetById(link.OrganizationId)
				: null;
		}

		/// <summary>
		/// Attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		///	or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public IOrganization GetPatternOrganizationOrDefault(Guid organizationOrNetworkId)
		{
			var result = TryGetPatternOrganizationOrDefault(organizationOrNetworkId);
			return result ?? throw new InvalidOperationException($"Pattern organization was not found by organizationOrNetworkId {organizationOrNetworkId}.");
		}

		/// <summary>
		/// Attempts to retrieve currency of pattern organization by the provided id
		///	or by id found as OrganizationId in link table that refers to network.
		///	If legal entity of organization wasn't found throws <see cref="InvalidOperationException" />
		/// </summary>
		/// <param name="organizationOrNetworkId">Id by which to attempt get pattern organization.
		/// If id doesn't match exising pattern organization, the id is treated as organization id
		/// and search is performed by this organization company id.</param>
		public Brarovo.Framework.Common.Currency.ICurrency GetPatternOrganizationOrDefaultCurrency(Guid organizationOrNetworkId)
		{
			var organization = GetPatternOrganizationOrDefault(organizationOrNetworkId);
			// LegalEntity lookup failure throws. The pattern organization lookup above throws too
			// when nothing resolves.
			return (DALs.LegalEntity.TryGetById(organization.LegalEntityId)
				?? throw new InvalidOperationException($"Legal entity {organization.LegalEntityId} was not found for pattern organization {organization.Id}.")).Currency;
		}
		/// <summary>
		/// Attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		///	or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public IOrganization TryGetPatternOrganizationOrDefault(Guid organizationOrNetworkId)
		{
			// Same resolution order as TryGetPatternOrganizationOrDefaultAsync: first as a link
			// key, then through the organization's CompanyId.
			var link = DALs.PatternOrganizationLink.TryGetByOrganizationOrNetworkId(organizationOrNetworkId);
			if (link != null)
			{
				return DALs.Organization.TryGetById(link.OrganizationId);
			}

			var organization = DALs.Organization.TryGetById(organizationOrNetworkId);
			if (organization == null)
			{
				return null;
			}

			link = DALs.PatternOrganizationLink.TryGetByCompanyId(organization.CompanyId);
			return link != null ? DALs.Organization.TryGetById(link.OrganizationId) : null;
		}
		/// <summary>
		/// Attempts to retrieve a <see cref="IOrganization" /> instance by the provided company id
		///	or by id found as OrganizationId in link table that refers to network. Throws exception if recieved null.
		/// </summary>
		public IOrganization GetPatternOrganizationOrDefaultByCompanyId(Int16 companyId)
		{
			// CommonInvalidOperationException is used here instead of InvalidOperationException.
			return TryGetPatternOrganizationOrDefaultByCompanyId(companyId)
			// throw new exception, that should not be handled and will be reveiled to user
				?? throw new CommonInvalidOperationException($"Pattern organization was not found by companyId {companyId}.");
		}
		/// <summary>
		/// Attempts to retrieve a <see cref="IOrganization" /> instance by the provided company id
		///	or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public IOrganization TryGetPatternOrganizationOrDefaultByCompanyId(Int16 companyId)
		{
			// Unlike the Guid overload, this one needs a link to exist for the company. There is
			// no fallback.
			var link = DALs.PatternOrganizationLink.TryGetByCompanyId(companyId);
			if (link != null)
			{
				return DALs.Organization.TryGetById(link.OrganizationId);
			}
			return null;
		}
		/// <summary>
		/// Attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		///	or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public async System.Threading.Tasks.Task<IOrganization> TryGetPatternOrganizationOrDefaultByCompanyIdAsync(Int16 companyId)
		{
			var link = await TryGetByCompanyIdAsync(companyId);
			return link == null ? null : await DALs.Organization.TryGetByIdAsync(link.OrganizationId);
		}
		/// <summary>
		/// Asynchronously attempts to retrieve a <see cref="IOrganization" /> instance by the provided id
		/// or by id found as OrganizationId in link table that refers to network.
		/// </summary>
		public async System.Threading.Tasks.Task<IOrganization> GetPatternOrganizationOrDefaultByCompanyIdAsync(Int16 companyId)
		{
			var organization = await TryGetPatternOrganizationOrDefaultByCompanyIdAsync(companyId);
			return organization
			// throw new exception, that should not be handled and will be reveiled to user
				?? throw new CommonInvalidOperationException($"Pattern organization was not found by companyId {companyId}.");
		}

		/// <summary>
		/// Пытается по идентификатору компании или организации
		/// получить идентификатор сущности UOC.
		/// Возвращает Null, если сущности с таким идентификатором не найдены в БД.
		/// </summary>
		public Guid? TryResolveUocId(Guid organizationOrNetworkId)
		{
			// The id is tried as an organization first, then as a network through its pattern
			// organization. A standalone link's own id gets no second lookup.
			var organization = DALs.Organization.TryGetById(organizationOrNetworkId)
				?? TryGetPatternOrganizationByNetworkId(organizationOrNetworkId);
			return organization?.UocId;
		}

		/// <summary>
		/// Пытается по идентификатору компании или организации
		/// получить конфигурацию подключения к SMTP серверу.
		/// Если не удается получить конфигурацию возвращает Null.
		/// </summary>
		public SmtpConfig TryGetSmtpConfig(Guid organizationId)
		{
			// Returns null when there is no pattern organization, no advanced settings or no SMTP
			// config.
			return TryGetPatternOrganizationOrDefault(organizationId)?.AdvancedSettings ?.SmtpConfig;
		}

		/// <summary>
		/// Пытается по идентификатору компании или организации
		/// получить выбранную сущность получателя push-уведомлений.
		/// Если не удается получить идентификатор возвращает Null.
		/// </summary>
		public Guid? TryGetDefaultWebHookEndpointId(Guid organizationId)
		{
			// Resolves through the chain's pattern organization, so all organizations of a network
			// share its endpoint.
			return TryGetPatternOrganizationOrDefault(organizationId)?.AdvancedSettings?.DefaultPushEndpointId;
		}
	}
}
