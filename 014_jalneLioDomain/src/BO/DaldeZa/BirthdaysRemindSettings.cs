/*
 * Stores an organization's birthday-reminder settings as a revisioned entity tied to that
 * organization and included in company export. The settings cover who is responsible, which
 * culture the notification template uses, when the next notification is due, the period and
 * reminder span, and whether emails are sent. The class only holds and prints state; the settings
 * are read and changed through its public setters.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.DaldeZa
{
	public class BirthdaysRemindSettings : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
	{
		public const int DefaultBirthdaysPeriod = 10;
		public const int DefaultBirthdaysRemindTimeSpan = 7;

		/// <summary>
		/// Leaves every property at its default value; code outside the class hierarchy must use
		/// the full constructor.
		/// </summary>
		protected BirthdaysRemindSettings()
		{
		}

		/// <summary>
		/// Stores each argument as given, with no null or range checks, so a null organization or
		/// manager, or a zero or negative period, is accepted.
		/// </summary>
		public BirthdaysRemindSettings(Organization organization, string cultureName, DateTime nextNotificationDate, int birthdaysPeriod, int birthdaysRemindTimeSpan, DaldeZaLoginEntry responsibleManager, bool notificationEmailsTurnedOn)
		{
			Organization = organization;
			CultureName = cultureName;
			NextNotificationDate = nextNotificationDate;
			BirthdaysPeriod = birthdaysPeriod;
			BirthdaysRemindTimeSpan = birthdaysRemindTimeSpan;
			ResponsibleManager = responsibleManager;
			NotificationEmailsTurnedOn = notificationEmailsTurnedOn;
		}

		/// <summary>
		/// Организация
		/// </summary>
		public virtual Organization Organization { get; set; }

		/// <summary>
		/// Период оповещения
		/// </summary>
		public virtual int BirthdaysPeriod { get; set; }

		public virtual int BirthdaysRemindTimeSpan { get; set; }

		/// <summary>
		/// Менеджер организации
		/// </summary>
		[CompanyExportDbColumnName("DaldeZaLoginEntryId")]
		public virtual DaldeZaLoginEntry ResponsibleManager { get; set; }

		/// <summary>
		/// Оповещенять по почте
		/// </summary>
		public virtual bool NotificationEmailsTurnedOn { get; set; }

		/// <summary>
		/// Дата следующего оповещения
		/// </summary>
		public virtual DateTime NextNotificationDate { get; set; }

		/// <summary>
		/// Язык шаблона оповещения
		/// </summary>
		public virtual string CultureName { get; set; }

		public override string ToString()
		{
			// Organization and ResponsibleManager are formatted through their own ToString, and a
			// null reference prints as an empty string.
			return $"Organization: {Organization}, Manager: {ResponsibleManager}, NextNotifyDate: {NextNotificationDate}";
		}
	}
}
