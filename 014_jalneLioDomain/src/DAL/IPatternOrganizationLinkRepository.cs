using System;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Ѕин ссылки типа<see cref="Domain.BO.PatternOrganizationLink"/>
	/// </summary>
	public interface IPatternOrganizationLinkRepository : ICompanyLinkedEntityRepository<PatternOrganizationLink>
	{
		/// <summary>
		/// –езультат метода TryGetByOrganization
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationId">»дентификатор филиала</param>
		/// <returns></returns>
		PatternOrganizationLink TryGetByOrganization(ISession session, Guid organizationId);

		/// <summary>
		/// ¬ыборка по организации
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationId">»дентификатор филиала</param>
		/// <returns></returns>
		PatternOrganizationLink GetByOrganization(ISession session, Guid organizationId);

		/// <summary>
		/// Выборка по организации или сети
		/// </summary>
		/// <param name="session"></param>
		/// <param name="organizationOrNetworkId">”никальный идентификатор сети, в составе которой находитс€ филиал</param>
		/// <returns></returns>
		PatternOrganizationLink TryGetByOrganizationOrNetwork(ISession session, Guid organizationOrNetworkId);
		
		/// <summary>
		/// Links the organization to the network through a pattern organization link.
		/// </summary>
		void BindOrganizationToNetwork(ISession session, Organization organization, Network network);

		/// <summary>
		/// Used when a network is first created; the organization is passed by id, not as an
		/// entity.
		/// </summary>
		void SetPatternOrganizationForNewNetwork(ISession session, Guid organizationId,
			Network network);

		/// <summary>
		/// Replaces the pattern organization of a network that already exists.
		/// </summary>
		void SetPatternOrganizationForExistingNetwork(ISession session, Organization newOrganization, Network network);
	}
}
