using System;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
    /// <summary>
    /// A subscription to guest changes, new (Id is null) or stored.
    /// </summary>
    public interface IGuestsChangedSubscriptionRequest
    {
        Guid? Id { get; }
    }
}
