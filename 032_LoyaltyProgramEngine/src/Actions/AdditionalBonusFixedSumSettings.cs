/*
 * Holds the configuration for the fixed-sum bonus action, serialized with Newtonsoft.Json. It
 * covers the bonus amount, an optional daily supplement limit, the affected guest, the cheque
 * text, and the notification and webhook settings. The constructor fills the texts from resources,
 * so a new instance has usable defaults.
 */
using System;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    public sealed class AdditionalBonusFixedSumSettings : IActionConditionSettings, ISendNotificationSettings
    {
        public AdditionalBonusFixedSumSettings()
        {
            ChequeText = Resources.AdditionalBonusFixedSumActionDefaultCheque;
            Notifications = new SendNotificationsSettings(null, Resources.RefillWalletActionDefaultSms);
            // Push starts with the notification default text, so the webhook and the notification
            // begin with identical text.
            Push = new SendWebHookSettings(null, Notifications.Text);
        }

        public decimal BonusValue { get; set; }

        /// <summary>
        /// Left for compatibility with old POS-servers.
        /// Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).
        /// </summary>
        [Obsolete("Left for compatibility with old POS-servers. " +
                  "Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).")]
        public Guid WalletId { get; set; }

        public string ChequeText { get; set; }

        [Obsolete]
        [JsonProperty("Sms")]
        public SendNotificationsSettings Sms { get; set; }

        [JsonProperty("Notifications")]
        public SendNotificationsSettings Notifications
        {
            // Returns the legacy Sms value whenever the backing field is null.
            get => notifications ?? Sms;
            set => notifications = value;
        }

        [JsonProperty("Push")]
        public SendWebHookSettings Push { get; set; }

        public int? MaxSupplementsPerDay { get; set; }

        public AffectedGuest AffectedGuest { get; set; }

        private SendNotificationsSettings notifications;
    }
}
