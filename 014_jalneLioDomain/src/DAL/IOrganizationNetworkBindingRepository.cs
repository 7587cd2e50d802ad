using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Framework.Common.Currency;
using jalneLio.Domain.Data.Network;
using JetBrains.Annotations;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using NHibernate;
using Organization = jalneLio.Domain.BO.Organization;
using Network = jalneLio.Domain.BO.Network;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Resolves which network an organization belongs to, and the organization-or-network context
	/// that owns its data.
	/// </summary>
	public interface IOrganizationNetworkBindingRepository
	{
		/// <summary>
		/// Возвращает сеть организации, если организация в сети на момент запроса, иначе <c>null</c>.
		/// </summary>
		[CanBeNull]
		Network TryGetNetworkIfAttached([NotNull] ISession session, Guid organizationId);

		/// <summary>
		/// Возвращает сеть организации, если организация в сети на момент запроса, иначе <c>null</c>.
		/// </summary>
		[ContractAnnotation("organization:null => null"), CanBeNull]
		Network TryGetNetworkIfAttached([NotNull] ISession session, [NotNull] Organization organization);

		/// <summary>
		/// Пытается вернуть сеть по организации.
		/// Если найдена, возвращает <c>true</c>, иначе - <c>false</c>.
		/// </summary>
		bool TryGetNetworkIfAttached([NotNull] ISession session, Guid organizationId, [CanBeNull] out Network network);

		/// <summary>
		/// Возвращает организацию и её сеть, если организация в сети на момент запроса.
		/// </summary>
		[NotNull]
		(Organization organization, Network network) GetOrganizationAndNetwork(
			[NotNull] ISession session, Guid organizationId);

		/// <summary>
		/// Возвращает организацию, которая является шаблонной для сети, в которую входит указанная организация.
		/// Если сети нет, возвращает <c>null</c>.
		/// </summary>
		[ContractAnnotation("crmId:null => null")]
		[CanBeNull]
		OrganizationExtended TryGetPatternOrganizationOrDefaultByCrmId([NotNull] ISession session, string crmId);

		/// <summary>
		/// Возвращает организацию или сеть по переданному идентификатору.
		/// </summary>
		[NotNull]
		OrganizationOrNetwork GetOrganizationOrNetwork([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <summary>
		/// Вернуть объект, представляющий организацию или сеть по переданному <paramref name="organizationOrNetworkId"/>.
		/// Если ни сети ни организации с переданным id не существует, вернуть null.
		/// </summary>
		[CanBeNull]
		OrganizationOrNetwork TryGetOrganizationOrNetwork([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <returns>id организации или сети, к которой привязана организация, иначе возвращает переданный id.</returns>
		/// <exception cref="BindingNotFoundException">Переданный организация не найдена ни в сети ни в организациях.</exception>
		[NotNull]
		OrganizationOrNetwork GetOrganizationOrNetworkByCompanyId([NotNull] ISession session, short companyId);

		/// <returns>OrganizationOrNetwork, информацию об организации или сети, к которой привязана организация,
		/// иначе возвращает переданный id.</returns>
		[CanBeNull]
		OrganizationOrNetwork TryGetOrganizationOrNetworkByCompanyId([NotNull] ISession session, short companyId);

		/// <summary>
		/// Вернуть id всех организации, включенных в сеть. Если организация не в сети - вернется пустой список
		/// </summary>
		/// <returns>Список id привязанных организаций</returns>
		[NotNull]
		ICollection<Guid> GetBindedOrganizationIds(Guid networkId);

		/// <summary>
		/// Вернуть все организации, включенные в сеть. Если организация не в сети - вернется пустой список
		/// </summary>
		/// <param name="includeNotActive">Включать ли в результат неактивные организации.</param>
		/// <returns>Список привязанных организаций</returns>
		[NotNull,ItemNotNull]
		IList<Organization> GetBindedOrganizations([NotNull] ISession session, [NotNull] Network network, bool includeNotActive = true);

		/// <summary>
		/// Вернуть все id организаций, включенные в сеть. Если организация не в сети - вернется пустой список
		/// </summary>
		/// <param name="includeNotActive">Включать ли в результат неактивные организации.</param>
		/// <returns>Список привязанных организаций</returns>
		[NotNull, ItemNotNull]
		IList<Guid> GetBindedOrganizationsIds([NotNull] ISession session, [NotNull] Network network, bool includeNotActive = true);

		/// <summary>
		/// Найти дату, когда организация была привязана к сети или создана. <br />
		/// Буде передана компания, не связанная ни с одной организацией, то будет выкинуто исключение
		/// </summary>
		DateTime GetRegistrationDate([NotNull] ISession session, [NotNull] Company company);

		/// <param name="organizationOrNetworkId">Идентификатор заявки.</param>
		/// <returns>Организацию, заявка которой связана, если не привязана - возвращает <see cref="BO.Network"/>.</returns>
		[NotNull]
		Guid GetOrganizationOrNetworkIdIfAttached(Guid organizationOrNetworkId);

		/// <param name="organizationOrNetworkId">Идентификатор заявки.</param>
		/// <returns>Организацию, заявка которой связана.</returns>
		[NotNull]
		Task<Guid> GetOrganizationOrNetworkIdIfAttachedAsync(Guid organizationOrNetworkId);

		/// <summary>
		/// The organization-or-network context of an already loaded organization.
		/// </summary>
		OrganizationOrNetwork GetForOrganization(ISession session, Organization organization);

		/// <summary>
		/// Определить, относятся ли переданные id к одной организации или сети.
		/// </summary>
		bool IsSameNetwork(Guid firstId, Guid secondId);

		/// <summary>
		/// Возвращает организацию-справочник сети.
		/// </summary>
		/// <param name="session">Сессия базы данных.</param>
		/// <param name="networkId">Идентификатор сети.</param>
		/// <returns>Организация-справочник сети или <see langword="null"/>, если такой нет в сети.</returns>
		[CanBeNull]
		OrganizationExtended TryGetPatternOrganizationForNetwork([NotNull] ISession session, Guid networkId);

		/// <summary>
		/// Возвращает информацию по всем сетям с указанием их организаций-справочников.
		/// Если в сети нет организации-справочника, то она в итоговом списке не запрошена.
		/// </summary>
		[NotNull, ItemNotNull]
		IList<OrganizationNetworkBinding> GetNetworksWithPatternOrganizations([NotNull] ISession session);

		/// <summary>
		/// Currency of the organization, or of its network where it belongs to one.
		/// </summary>
		[NotNull]
		ICurrency GetOrganizationOrNetworkCurrency([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <summary>
		/// Возвращает модальную денимонацию кошельков в организации или сети
		/// </summary>
		/// <param name="session">Сессия базы данных.</param>
		/// <param name="organizationOrNetworkId">Идентификатор организации или сети.</param>
		[UsedImplicitly]
		decimal GetOrganizationOrNetworkDenomination([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <summary>
		/// Возвращает организацию-справочник сети, в которую входит указанная сеть/организация. <br/>
		/// Если сети нет, возвращает <c>null</c>.
		/// </summary>
		/// <param name="session">Сессия базы данных.</param>
		/// <param name="organizationOrNetworkId">Идентификатор организации или сети. </param>
		/// <returns>Организация-справочник сети или null, если такого нет в текущей сети или ее нет вообще.</returns>
		[CanBeNull]
		OrganizationExtended TryGetPatternOrganizationOrDefault([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <summary>
		/// Возвращает организацию-справочник сети.
		/// </summary>
		/// <param name="session">Сессия базы данных.</param>
		/// <param name="networkId">Идентификатор сети.</param>
		/// <returns>Организация-справочник сети или null, если такого нет в указанной сети.</returns>
		[NotNull]
		OrganizationExtended GetPatternOrganizationForNetwork([NotNull] ISession session, Guid networkId);

		/// <summary>
		/// Возвращает организацию-справочник сети, в которую входит указанная организация. <br/> Если сети нет, возвращает <c>null</c>.
		/// </summary>
		[NotNull]
		OrganizationExtended GetPatternOrganizationOrDefault([NotNull] ISession session, Guid organizationOrNetworkId);

		/// <summary>
		/// Возвращает организацию-справочник сети, в которую входит указанная организация. <br/>Если сети нет, возвращает <c>null</c>.
		/// </summary>
		[NotNull]
		OrganizationExtended GetPatternOrganizationOrDefault([NotNull] ISession session, short companyId);

		/// <summary>
		/// Sets the physical-deletion flag on an organization or a network.
		/// </summary>
		void SetGuestsDeletedPhysically([NotNull] ISession session, OrganizationOrNetwork organizationOrNetwork, bool newValue);

		/// <summary>
		/// crmIds may be null.
		/// </summary>
		IList<NetworkIdAndCrmId> GetNetworkIdsByCrmIds([NotNull] ISession session, [CanBeNull] string[] crmIds);

		/// <summary>
		/// Information for each of the given network ids.
		/// </summary>
		[NotNull]
		IList<NetworkInfo> GetNetworkInfos([NotNull] ISession session, [NotNull] Guid[] networkIds);
	}
}
