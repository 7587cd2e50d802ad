using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Sms;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Reads and saves organization properties by organization id. The base repository is
	/// read-only, so changes go through the Save and Update methods declared here.
	/// </summary>
	public interface IOrganizationPropertiesRepository : IReadonlyRepository<BO.OrganizationProperties>
	{
		/// <summary>
		///     Возвращает свойства организации
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organizationId">Id организации</param>
		/// <returns>Объект шаблона смс (для подтверждения чека с переходных времен)</returns>
		[CanBeNull]
		SmsTemplateInfo GetSmsTemplateById([NotNull] ISession session, Guid organizationId);

		/// <summary>
		///     Сохраняет свойства организации
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organizationId">Id организации</param>
		/// <param name="info">Объект шаблона смс</param>
		void SaveSmsTemplateById([NotNull] ISession session, Guid organizationId, [NotNull] SmsTemplateInfo info);

		/// <summary>
		///     Сохраняет свойства организации
		/// </summary>
		/// <param name="session">Сессия БД.</param>
		/// <param name="organizationId">Id организации</param>
		void SaveTransportUrlById([NotNull] ISession session, Guid organizationId, [CanBeNull] string transportUrl);

		/// <summary>
		/// Сохранить флаг hasDailyLimitPrograms в свойства указанной организации.
		/// </summary>
		void SaveHasDailyLimitProgramsById([NotNull] ISession session, Guid organizationId, bool hasDailyLimitPrograms);

		/// <summary>
		/// Обновить флаг hasDailyLimitPrograms в свойстве указанных организаций.
		/// </summary>
		void UpdateHasDailyLimitProgramsByIds([NotNull] ISession session, HashSet<Guid> organizationIds, bool hasDailyLimitPrograms);
	}
}
