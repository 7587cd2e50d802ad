using System;
using JetBrains.Annotations;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Moves entities created under an organization into the context of a network.
	/// </summary>
	public interface IMergedToNetworkRepository<T> : IRepository<T> where T : class, jalneLio.Common.Domain.BO.DB.IEntity
	{
		/// <param name="timeout">Таймаут на миграцию. Если <c>null</c> - значение будет браться из конфигурационного файла.</param>
		int MigrateToNetwork([NotNull] ISession session, [NotNull] Organization organization, [NotNull] Network network,
			int? batchSize = null, TimeSpan? timeout = null);

		/// <remarks>
		/// Данный метод будет следует устранить как только различия в структуре данных,
		/// пришедших от 9х-ных и десятых pos-серверов, будут нивелированы на уровне pos-пакетов
		/// </remarks>
		/// <param name="timeout">Таймаут на миграцию. Если <c>null</c> - значение будет браться из конфигурационного файла.</param>
		int MigrateToNetworkDeleteRemainingEntities([NotNull] ISession session, [NotNull] Organization organization, int? batchSize = null, TimeSpan? timeout = null);
	}
}
