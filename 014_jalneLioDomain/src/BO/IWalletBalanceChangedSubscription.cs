/*
 * Subscription to wallet balance changes for one organization, with single and batch target URLs,
 * a password and a sender type.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO
{
	public interface IWalletBalanceChangedSubscription
	{
		Guid Id { get; }
		Guid OrganizationId { get; }
		string SubscriptionPassword { get; }
		string Url { get; }
		string BatchUrl { get; }
		SenderType TargetSenderType { get; }
	}
}
