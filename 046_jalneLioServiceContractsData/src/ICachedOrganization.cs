using System;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// The read-only view of an organization that the cache exposes: ids, name, time zone, currency
    /// and legal entity.
    /// </summary>
    public interface ICachedOrganization
    {
        Guid Id { get; }
        
        string Name { get; }
        
        string CrmId { get; }
        
        string TimeZoneId { get; }

        Guid LegalEntityId { get; }

        string CurrencyIsoName { get; }

        string ExternalId { get; }
    }
}
