/*
 * Record of a notification type blocked for a company, with its reason and creation time.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
	public interface IBlockedNotification
	{
		Guid Id { get; }

		short CompanyId { get; }

		BlockedNotificationType NotificationType { get; }

		string Reason { get; }

		DateTime WhenCreated { get; }
	}
}
