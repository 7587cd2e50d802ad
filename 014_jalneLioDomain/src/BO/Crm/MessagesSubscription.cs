/*
 * Describes a message subscription owned by a legal entity and bound to an organization or a
 * network: email, SMS and push templates, schedule fields, send counters and timestamps.
 * GetLocalDate resolves the bound organization, or the network's pattern organization, through
 * DALs and converts a time into its time zone. IsReadOnly uses it to test the schedule against the
 * current local time. SetStartDate asks the guest-subscription repository whether any guests are
 * bound before changing a one-off subscription's start date.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Security;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using jalneLio.Domain.Properties;
using NHibernate;
using static jalneLio.Domain.DAL.Repositories;

namespace jalneLio.Domain.BO.Crm
{
	public class MessagesSubscription : BaseRevisionEntity, IMigratableToNetworkEntity, IOrganizationAndNetworkLinkedEntity, ICompanyExportEntity
	{
		private DaldeZaLoginEntry creator;

		protected MessagesSubscription() {}

		/// <summary>
		/// Wraps organization and network in OrganizationOrNetwork and defers to the other
		/// constructor.
		/// </summary>
		public MessagesSubscription(LegalEntity legalEntity, DaldeZaLoginEntry creator, string name, DateTime startDate,
			Organization organization, Network network) : this(legalEntity, creator, name, startDate,
				new OrganizationOrNetwork(organization, network))
		{

		}

		/// <summary>
		/// Only creator is null-checked. WhenCreated and LastUpdate get the same instant, so a new
		/// subscription already has the LastUpdate that IsReadOnly requires.
		/// </summary>
		public MessagesSubscription(LegalEntity legalEntity, DaldeZaLoginEntry creator, string name, DateTime startDate,
			OrganizationOrNetwork organizationOrNetwork)
		{
			if (creator == null)
				throw new ArgumentNullException("creator");
			this.creator = creator;

			WhenCreated = SystemTime.Now;
			LastUpdate = WhenCreated;
			Name = name;
			LegalEntity = legalEntity;
			StartDate = startDate;
			Organization = organizationOrNetwork.Organization;
			Network = organizationOrNetwork.Network;
		}

		public virtual LegalEntity LegalEntity { get; set; }

		/// <summary>
		/// Dereferences LegalEntity directly, unlike OrganizationId and NetworkId, so it needs
		/// LegalEntity to be set; CreatorId follows the same rule for Creator.
		/// </summary>
		public virtual Guid LegalEntityId => LegalEntity.Id;

		public virtual Organization Organization { get; protected set; }

		public virtual Guid? OrganizationId => Organization?.Id;

		public virtual Network Network { get; protected set; }

		public virtual Guid? NetworkId => Network?.Id;

		public virtual string Name { get; set; }

		public virtual string EmailTemplate { get; set; }

		public virtual string EmailSubject { get; set; }

		public virtual MessagesSubscriptionType SubscriptionType { get; set; }

		public virtual WalletNotificationType WalletNotificationType { get; set; }

		public virtual string SmsTemplate { get; set; }

		public virtual GuestChangedSubscription PushSubscription { get; set; }

		public virtual Guid? PushSubscriptionId => PushSubscription?.Id;

		public virtual string PushTemplate { get; set; }

		public virtual DateTime StartDate { get; protected set; }
		public virtual DateTime? EndDate { get; set; }
		public virtual int WalletPushCount{ get; set; }
		public virtual int SmsCount{ get; set; }
		public virtual int EmailsCount{ get; set; }
		public virtual int PushCount{ get; set; }
		public virtual bool IsActive{ get; set; }

		public virtual DateTime WhenCreated { get; protected set; }
		public virtual DateTime? LastUpdate { get; set; }
		public virtual DateTime? LastProcessed { get; set; }

		public virtual DaldeZaLoginEntry Creator
		{
			get { return creator; }
			protected set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				creator = value;
			}
		}

		public virtual Guid CreatorId => Creator.Id;

		public virtual DateTime? LastEmailDate { get; set; }
		public virtual DateTime? LastSmsDate { get; set; }
		public virtual DateTime? LastPushDate { get; set; }

		public virtual RepeatType? RepeatType { get; set; }
		public virtual int? DayOfMonth { get; set; }
		public virtual DaysOfWeek? DaysOfWeek { get; set; }
		public virtual int? DayAnnually { get; set; }
		public virtual int? MonthAnnually { get; set; }
		public virtual TimeSpan? SendingTime { get; set; }
		public virtual int? RelevantForHours { get; set; }
		public virtual int? PreventDuplicatesDaysCount { get; set; }
		public virtual int? BirthdayShift { get; set; }
		public virtual bool? ForGuestsWithoutCategories { get; set; }
		public virtual GuestCategoriesSelectType? GuestCategoriesSelectType { get; set; }
		public virtual int? LastVisitShiftFrom { get; set; }
		public virtual int? LastVisitShiftTo { get; set; }
		public virtual SubscriptionConsentType SubscriptionConsentType { get; set; }

		public override string ToString()
		{
			// Organization wins when both are set; with neither set the text is <Not Bound>.
			string bindedSubscription = Organization != null
				? $"Organization:'{Organization.Id}'"
				: (Network != null ? $"Network:'{Network.Id}'" : "<Not Bound>");
			return $"{Name}, {bindedSubscription}, active:{IsActive}, isRepeatable:{RepeatType.HasValue}";
		}

		/// <summary>
		/// Clearing Organization makes later GetLocalDate calls resolve the time zone through the
		/// network.
		/// </summary>
		public virtual void MigrateToNetwork(Network network)
		{
			Organization = null;
			Network = network;
		}

		/// <summary>
		/// Each call loads the organization through DALs again; with neither Organization nor
		/// Network set it throws ArgumentNullException naming Network.
		/// </summary>
		public virtual DateTime GetLocalDate(DateTime time)
		{
			IOrganization orgOrNet = Organization != null
				? DALs.Organization.GetById(Organization.Id)
				: DALs.PatternOrganizationLink.GetPatternOrganizationByNetworkId(
					(Network ?? throw new ArgumentNullException(nameof(Network))).Id);
			return TimeZoneInfo.ConvertTime(time, orgOrNet.TimeZone);
		}

		/// <summary>
		/// Returns true only when the subscription repeats, is active, has not ended, matches
		/// today's schedule, is inside its sending window, and has not been updated since today's
		/// sending time.
		/// </summary>
		public virtual bool IsReadOnly()
		{
			var localDate = GetLocalDate(SystemTime.Now);

			if (RepeatType == null || !IsActive || (EndDate != null && EndDate.Value < localDate))
				return false;

			if (RepeatType != null)
			{
				// Repeat types other than Weekly and Monthly skip the day check and go straight to
				// the time-window test.
				switch (RepeatType.Value)
				{
					case Common.Enums.RepeatType.Weekly:
						if (DaysOfWeek == null)
							return false;

						var daysOfWeek = DaysOfWeek.Value;
						var weekDay = jalneLio.Common.Enums.DaysOfWeekExtensions.ToDaysOfWeek(localDate.DayOfWeek);

						// Today's flag must be contained in the stored mask; a mask without
						// today's day returns false.
						if ((daysOfWeek & weekDay) != weekDay)
							return false;
						break;

					case Common.Enums.RepeatType.Monthly:
						if (DayOfMonth == null)
							return false;

						//день из бд мог быть добавлен для месяца в котором 31 день, а запуск сегодня в месяце с 30 или менее днями
						var dayOfMonth = DayOfMonth.Value;
						int daysInMonth = DateTime.DaysInMonth(localDate.Year, localDate.Month);
						// Example: DayOfMonth 31 in a 30-day month becomes 30, and in a 28-day
						// February becomes 28, so the last day of the month still matches.
						if (dayOfMonth > daysInMonth)
							dayOfMonth = daysInMonth;

						if (localDate.Day != dayOfMonth)
							return false;
						break;
				}
			}

			// LastUpdate is converted with the same time zone so its date and time of day compare
			// directly with localDate.
			DateTime? lastUpdateInTargetTimeZone = LastUpdate.HasValue ? GetLocalDate(LastUpdate.Value) : (DateTime?)null;

			// Example: SendingTime 09:00 and RelevantForHours null give a window from 09:00 to
			// 10:00; at 09:30 the result is true if LastUpdate fell on an earlier local date or
			// before 09:00 today.
			return SendingTime != null
				   && localDate.TimeOfDay >= SendingTime
				   && localDate.TimeOfDay <= SendingTime.Value.Add(TimeSpan.FromHours(RelevantForHours ?? 1))
				   && LastUpdate != null
				   && ((lastUpdateInTargetTimeZone?.Date < localDate.Date) ||
					   (lastUpdateInTargetTimeZone?.TimeOfDay < SendingTime));
		}

		/// <summary>
		/// Only non-repeating subscriptions are guarded; a subscription with RepeatType set can
		/// always change StartDate.
		/// </summary>
		public virtual void SetStartDate(ISession session, DateTime date)
		{
			//типа защита от смены даты если в рассылку включен хотя бы один гость
			if (RepeatType == null && IsAnyGuestsBinded(session))
				throw new BusinessProcessException("Can't change StartDate when any guests participate in message subscription.", Resources.CannotChangeStartDateWhenAnyGuestsIncluded);

			StartDate = date;
		}

		/// <summary>
		/// Delegates to the GuestSubscription repository with this subscription's Id, using the
		/// caller's session.
		/// </summary>
		public virtual bool IsAnyGuestsBinded(ISession session)
		{
			return DAL.Repositories.GuestSubscription.IsAnyGuestsBinded(session, Id);
		}

		/// <summary>
		/// True only when the SMS, email and push templates are all null, empty or whitespace.
		/// </summary>
		[CompanyExportIgnore]
		public virtual bool IsEmpty => string.IsNullOrWhiteSpace(SmsTemplate)
									   && string.IsNullOrWhiteSpace(EmailTemplate)
									   && string.IsNullOrWhiteSpace(PushTemplate);
	}
}
