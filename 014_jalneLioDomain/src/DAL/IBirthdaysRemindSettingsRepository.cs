using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Birthday reminder settings per organization.
	/// </summary>
	public interface IBirthdaysRemindSettingsRepository : IRepository<BirthdaysRemindSettings, Guid>
	{
		/// <summary>
		/// Получает настройки для организации или null если их нет
		/// </summary>
		BirthdaysRemindSettings TryGetByOrganizationId(ISession session, Guid organizationId);

		/// <summary>
		/// Возвращает настройки, которые сработали в <paramref name="now"/> (с годом).
		/// </summary>
		IList<BirthdaysRemindSettings> GetActiveByDate(ISession session, DateTime now);

		/// <summary>
		/// Tells whether the company has any active reminder.
		/// </summary>
		bool HasActiveReminders(ISession session, short companyId);
	}
}
