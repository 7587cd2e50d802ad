/*
 * Records a system event tied to a login entry, and derives the event's local time from that
 * entry's time zone. Both public constructors go through the base constructor, which sets the
 * system time. They then assign the entry through the property, so the conversion happens at
 * construction and again on every later assignment.
 */
using System;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.SystemEvents
{
    /// <summary>
    /// Событие системы.
    /// </summary>
    public class BizSystemEvent : SystemEvent
    {
        private DaldeZaLoginEntry daldeZaLoginEntry;

        public virtual DaldeZaLoginEntry DaldeZaLoginEntry
        {
            get { return daldeZaLoginEntry; }
            set
            {
                daldeZaLoginEntry = value;
                // Example: system time 12:00 +00:00 with an entry whose zone is UTC+3 gives a
                // local time of 15:00 +03:00; a null entry makes the local time equal to the
                // system time.
                localTime = value != null ? TimeZoneInfo.ConvertTime(systemTime, value.GetTimeZone()) : systemTime;
            }
        }

        protected BizSystemEvent()
        { 
        }

        public BizSystemEvent(SystemEventType type, DaldeZaLoginEntry daldeZaLoginEntry, Organization organization = null,
            Network network = null, string entityName = null, bool auditAll = false, string description = null,
            DateTimeOffset? systemTime = null) 
            : base(type, organization, network, entityName, auditAll, description, systemTime)
        {
            // Assigns through the property rather than the field, so the local time is computed; a
            // null entry is accepted here.
            DaldeZaLoginEntry = daldeZaLoginEntry;
        }

        public BizSystemEvent(SystemEventType type, DaldeZaLoginEntry daldeZaLoginEntry, OrganizationOrNetwork organizationOrNetwork,
            string entityName = null, bool auditAll = false, string description = null, DateTimeOffset? systemTime = null)
            : this(type, daldeZaLoginEntry, organizationOrNetwork?.Organization, organizationOrNetwork?.Network, entityName, auditAll, description, systemTime)
        {
        }
    }
}
