/*
 * Read-only per-organization properties: a confirmation SMS template with a flag for using the
 * default one, a transport URL and a daily-limit-programs flag.
 */
using System;
using JetBrains.Annotations;

namespace jalneLio.Domain.DAL
{
	public interface IOrganizationProperties
	{
		Guid Id { get; }

		[CanBeNull]
		string ConfirmationSmsTemplate { get; }

		[UsedImplicitly]
		bool HasDailyLimitPrograms { get; }

		[CanBeNull]
		string TransportUrl { get; }

		bool UseDefaultConfirmationSmsTemplate { get; }
	}
}
