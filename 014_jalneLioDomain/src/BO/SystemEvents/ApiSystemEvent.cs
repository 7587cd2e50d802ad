/*
 * Records a system event raised through the API and ties it to the API client login entry that
 * caused it, on top of the type, organization, network, entity and description data kept by the
 * base event. Both public constructors end in the base constructor. The second one splits an
 * OrganizationOrNetwork into its organization and network parts, and passes null for both when
 * that argument is null. After the base constructor has set the system time, the local time is set
 * equal to it, with no time-zone conversion.
 */
using System;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.BO.SystemEvents
{
    /// <summary>
    /// Событие системы, связанное с API.
    /// </summary>
    public class ApiSystemEvent : SystemEvent
    {
        private ApiClientLoginEntry apiClientLoginEntry;

        public virtual ApiClientLoginEntry ApiClientLoginEntry
        {
            get { return apiClientLoginEntry; }
            set { apiClientLoginEntry = value; }
        }

        /// <summary>
        /// Protected parameterless constructor with no body, so the login entry stays null; only
        /// the public constructors require one.
        /// </summary>
        protected ApiSystemEvent()
        {
        }

        public ApiSystemEvent(SystemEventType type, ApiClientLoginEntry apiClientLoginEntry, Organization organization = null,
            Network network = null, string entityName = null, bool auditAll = false, string description = null,
            DateTimeOffset? systemTime = null)
            : base(type, organization, network, entityName, auditAll, description, systemTime)
        {
            // The null check runs in the body, after the base constructor has already run with the
            // other arguments.
            if (apiClientLoginEntry == null) throw new System.ArgumentNullException(nameof(apiClientLoginEntry));

            this.apiClientLoginEntry = apiClientLoginEntry;

            // Переопределим локальное время, т.к. biz-сессия не работает с API.
            localTime = this.systemTime;
        }

        /// <summary>
        /// Reading `Organization` and `Network` through `?.` means a null organizationOrNetwork
        /// gives an event bound to neither.
        /// </summary>
        public ApiSystemEvent(SystemEventType type, ApiClientLoginEntry apiClientLoginEntry, OrganizationOrNetwork organizationOrNetwork,
            string entityName = null, bool auditAll = false, string description = null, DateTimeOffset? systemTime = null)
            : this(type, apiClientLoginEntry, organizationOrNetwork?.Organization, organizationOrNetwork?.Network, entityName, auditAll,
                description, systemTime)
        {
        }
    }
}
