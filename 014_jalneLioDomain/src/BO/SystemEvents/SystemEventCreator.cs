/*
 * Chooses the SystemEvent subtype from the runtime type of the login entry. API client entries
 * produce an ApiSystemEvent and DaldeZa entries produce a BizSystemEvent, with the remaining
 * arguments passed through unchanged.
 */
using System;
using jalneLio.Common;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.SystemEvents
{
	public static class SystemEventCreator
	{
		public static SystemEvent CreateSystemEvent(
			SystemEventType type, AbstractLoginEntry loginEntry, OrganizationOrNetwork organizationOrNetwork,
			string entityName = null, bool auditAll = false, string description = null,
			DateTimeOffset? systemTime = null)
		{
			// A null entry throws ArgumentNullException. Any other login entry subtype throws
			// ArgumentOutOfRangeException naming that type.
			if(loginEntry == null)
			{
				throw new ArgumentNullException(nameof(loginEntry));
			}

			switch(loginEntry)
			{
				case ApiClientLoginEntry apiClientLoginEntry:
					return new ApiSystemEvent(
						type, apiClientLoginEntry, organizationOrNetwork, entityName, auditAll, description, systemTime);
				case DaldeZaLoginEntry bizLoginEntry:
					return new BizSystemEvent(
						type, bizLoginEntry, organizationOrNetwork, entityName, auditAll, description, systemTime);
				default:
					throw new ArgumentOutOfRangeException(
						nameof(loginEntry),
						$"Unexpected type of login entry {loginEntry.GetType().Name}.");
			}
		}
	}
}
