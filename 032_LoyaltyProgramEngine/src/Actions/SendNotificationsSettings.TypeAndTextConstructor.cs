using jalneLio.Common.Enums;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public partial class SendNotificationsSettings
    {
        /// <summary>
        /// Settings with the given default text; no type given means no notification is sent.
        /// </summary>
        public SendNotificationsSettings(WalletNotificationType? walletNotificationType, string text)
        {
            UseCustomNotification = false;
            WalletNotificationType = walletNotificationType ?? WalletNotificationType.None;
            Text = text;
        }
    }
}
