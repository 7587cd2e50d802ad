/*
 * Records which notification kinds are blocked for a company, with the creation time and the
 * reason, and provides flag helpers over BlockedNotificationType. The extension methods test bits
 * of a combined value. SetBlockedNotificationFlags spreads one combined value over the separate
 * boolean properties of an IBlockedNotificationFlags target.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.Api
{
	public class BlockedNotification : BaseEntity, ICompanyEntity, IBlockedNotification
	{
		protected BlockedNotification() { }

		public BlockedNotification( BlockedNotificationType senderType, Company company, DateTime whenCreated, string reason )
		{
			NotificationType = senderType;
			Company = company;
			WhenCreated = whenCreated;
			Reason = reason;
		}

		public virtual BlockedNotificationType NotificationType { get; set; }
		public virtual Company Company { get; set; }

		/// <summary>
		/// Reads Company.Id, so Company must be set before this is used.
		/// </summary>
		public virtual short CompanyId { get => Company.Id; }

		public virtual DateTime WhenCreated { get; set; }
		public virtual string Reason { get; set; }
	}

	public static class BlockedNotificationTypeExtensions
    {
		public static bool IsAnyPushBlocked(this BlockedNotificationType notificationType)
        {
			// True when at least one push bit is set. IsNotificationBlocked is stricter and needs
			// every bit of the tested value.
			return (notificationType & BlockedNotificationType.PushNotificationsAll) != 0;
        }

		public static bool IsAnySmsBlocked(this BlockedNotificationType notificationType)
		{
			return (notificationType & BlockedNotificationType.SmsNotificationsAll) != 0;
		}

		public static bool IsNotificationBlocked(this BlockedNotificationType notificationType, BlockedNotificationType testType)
        {
			// Every bit of testType must be present. For a combined testType a partial match
			// returns false, and a testType of zero always returns true.
			return (notificationType & testType) == testType;
		}

		/// <summary>
		/// Each target flag is overwritten using the all-bits test, so a flag is true only when
		/// every bit of its type is set in notifications.
		/// </summary>
		public static void SetBlockedNotificationFlags( IBlockedNotificationFlags flags, BlockedNotificationType notifications )
        {
			flags.BlockedPushNotificationsAll = notifications.IsNotificationBlocked( BlockedNotificationType.PushNotificationsAll );
			flags.BlockedSmsNotificationsAll = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsAll );
			flags.BlockedSmsNotificationsApi = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsApi );
			flags.BlockedSmsNotificationsDelivery = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsDelivery );
			flags.BlockedSmsNotificationsOther = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsOther );
			flags.BlockedSmsNotificationsSubscription = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsSubscription );
			flags.BlockedSmsNotificationsTransaction = notifications.IsNotificationBlocked( BlockedNotificationType.SmsNotificationsTransactions );
		}
	}
}
