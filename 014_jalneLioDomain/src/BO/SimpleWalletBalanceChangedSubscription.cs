/*
 * An in-memory wallet balance subscription whose values are all fixed at construction and cannot
 * change.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO
{
	public class SimpleWalletBalanceChangedSubscription : IWalletBalanceChangedSubscription
	{
		public SimpleWalletBalanceChangedSubscription(Guid id, Guid organizationId, string subscriptionPassword,
			SenderType notificationType)
		{
			Id = id;
			OrganizationId = organizationId;
			SubscriptionPassword = subscriptionPassword;
			// Url is set to an empty string and BatchUrl to null, so this subscription carries no
			// callback address.
			Url = string.Empty;
			BatchUrl = null;
			TargetSenderType = notificationType;
		}

		public Guid Id { get; }
		public Guid OrganizationId { get; }
		public string SubscriptionPassword { get; }
		public string Url { get; }
		public string BatchUrl { get; }
		public SenderType TargetSenderType { get; }
	}
}
