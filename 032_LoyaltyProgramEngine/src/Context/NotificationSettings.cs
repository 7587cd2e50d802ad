/*
 * Immutable notification options for a wallet: notification type, whether to send a web hook and
 * an optional push endpoint. Values are fixed at construction; default gives false and null.
 */
using jalneLio.Common.Enums;
using jalneLio.Common.Notifications;
using System;

namespace LoyaltyProgramEngine.Context
{
	public readonly struct NotificationSettings : INotificationSettings
	{
		public WalletNotificationType WalletNotificationType { get; }
		public bool IsSendWebHook { get; }
		public Guid? PushEndpointId { get; }

		public NotificationSettings(WalletNotificationType walletNotificationType, bool isSendWebHook, Guid? pushEndpointId)
		{
			WalletNotificationType = walletNotificationType;
			IsSendWebHook = isSendWebHook;
			PushEndpointId = pushEndpointId;
		}
	}
}
