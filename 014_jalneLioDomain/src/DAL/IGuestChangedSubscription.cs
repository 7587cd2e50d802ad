/*
 * Exposes a read-only guest-change subscription that extends the wallet-balance subscription
 * contract. It adds target and batch URLs, a password, subscription types, a target sender type,
 * the owning company, organization and optional network, a deletion flag and a revision.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public interface IGuestChangedSubscription : IWalletBalanceChangedSubscription
    {
        Guid Id { get; }

        string BatchUrl { get; }

        short CompanyId { get; }

        DateTimeOffset CreatedOn { get; }

        bool IsDeleted { get; }

        string Name { get; }

        Guid? NetworkId { get; }

        Guid OrganizationId { get; }

        long Revision { get; }

        string SubscriptionPassword { get; }

        GuestSubscriptionTypes SubscriptionTypes { get; }

        SenderType TargetSenderType { get; }

        string Url { get; }
    }
}
