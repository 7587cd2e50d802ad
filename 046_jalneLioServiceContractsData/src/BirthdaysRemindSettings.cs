/*
 * Carries one organization's guest birthday reminder settings as a data contract. Every member is
 * marked required, so a serialized instance must supply all seven values. ResponsibleManager is a
 * nested contract type rather than an id.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Accounts;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	/// Настройки напоминания о дне рождения гостей.
	/// </summary>
	[DataContract]
	public sealed class BirthdaysRemindSettings
	{
		[DataMember (IsRequired=true)]
		public Guid OrganizationId { get; set; }

		[DataMember (IsRequired=true)]
		public bool NotificationEmailsTurnedOn { get; set;}

		[DataMember (IsRequired=true)]
		public Int32 BirthdaysPeriod { get; set; }

		[DataMember (IsRequired=true)]
		public Int32 BirthdaysRemindTimeSpan { get; set; }

		[DataMember (IsRequired=true)]
		public GuestBirthdaysNotificationsManager ResponsibleManager { get; set; }

		/// <summary>
		/// The date on which the next reminder is due, travelling with the settings as a required
		/// value.
		/// </summary>
		[DataMember (IsRequired=true)]
		public DateTime NextNotificationDate { get; set; }

		/// <summary>
		/// A culture name kept as a plain string and not checked here.
		/// </summary>
		[DataMember (IsRequired=true)]
		public string CultureName { get; set;}
	}
}
