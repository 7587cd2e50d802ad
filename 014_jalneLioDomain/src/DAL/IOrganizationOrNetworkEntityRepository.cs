using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Entities owned either by an organization or by the network it belongs to.
	/// </summary>
	public interface IOrganizationOrNetworkEntityRepository<T> : IRepository<T> where T: class,  jalneLio.Common.Domain.BO.DB.IEntity
	{
		/// <summary>
		/// Вернуть сущности, созданные в контексте организации, к которой присоединена организация.
		/// Например, у нас есть сеть с заявками и гостями, созданными в контексте организации 1, и организация 2.
		/// После присоединения организации 2 к сети у нас оказываются заявки и гости организации 1.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organizationId">Организация, контекст которой используется для поиска сущностей.</param>
		[NotNull]
		IList<T> GetByOrganizationIdOrNetworkIfAttached(ISession session, Guid organizationId);

		/// <summary>
		///     Вернуть сущности, созданные в контексте организации, к которой присоединена организация.
		///     Например, у нас есть сеть с заявками и гостями, созданными в контексте организации 1, и организация 2.
		///     После присоединения организации 2 к сети у нас оказываются заявки и гости организации 1.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organization">Организация, контекст которой используется для поиска сущностей.</param>
		[NotNull]
		IList<T> GetByOrganizationOrNetworkIfAttached(ISession session, [NotNull] Organization organization);

		/// <summary>
		///     Вернуть сущности, созданные в контексте организации, к которой присоединена организация.
		///     Например, у нас есть сеть с заявками и гостями, созданными в контексте организации 1, и организация 2.
		///     После присоединения организации 2 к сети у нас оказываются заявки и гости организации 1.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organizationOrNetwork">Организация, контекст которой используется для поиска сущностей.</param>
		[NotNull]
		IList<T> GetByOrganizationOrNetworkIfAttached(ISession session, [NotNull] OrganizationOrNetwork organizationOrNetwork);

		/// <summary>
		///     Мигрирует интеграционные карты, участников программ лояльности и транзакции с их помощью в контексте организации в сущности
		///     контекста сети.
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organization">Организация для миграции</param>
		/// <param name="network">Сеть</param>
		/// <returns>Количество изменённых сущностей</returns>
		/// <exception cref="System.ArgumentException">Переданная организация и указанная сеть лежат в разных компаниях</exception>
		int MigrateToNetwork(ISession session, [NotNull] Organization organization, [NotNull]Network network);
	}
}
