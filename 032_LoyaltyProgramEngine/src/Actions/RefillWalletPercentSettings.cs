/*
 * Settings for the percent wallet top-up: the percent, a per-day supplement cap, a product filter
 * with wildcard masks, the affected guest, the cheque text, and the notification and push options.
 * The Notifications getter reads through to the obsolete Sms property whenever no value has been
 * set directly, so serialized settings that carry only Sms still provide a notification.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Actions
{
    public sealed class RefillWalletPercentSettings : IActionConditionSettings, ISendNotificationSettings
    {
        private SendNotificationsSettings notifications;

        public decimal RefillPercent { get; set; }

        [Obsolete("Left for compatibility with old POS-servers. Now actions use marketing campaign's wallet (through CorporateNutritionOrganization).")]
        public Guid WalletId { get; set; }

        public string ChequeText { get; set; }

        public int? MaxSupplementsPerDay { get; set; }

        public WhatToPay ProductsFilter { get; set; }

        public AffectedGuest AffectedGuest { get; set; }

        /// <summary>
        /// Mask's items.
        /// </summary>
        public List<WildcardItem> MaskItems { get; set; }

        /// <summary>
        ///  Варианты сообщений.
        /// </summary>
        [Obsolete]
        [JsonProperty("Sms")]
        public SendNotificationsSettings Sms { get; set; }

        /// <summary>
        /// Варианты сообщений.
        /// </summary>
        [JsonProperty]
        public SendNotificationsSettings Notifications
        {
            // Setting Notifications to null makes the getter fall back to Sms again.
            get { return notifications ?? Sms; }
            set { notifications = value; }
        }

        /// <summary>
        /// Варианты Push сообщений.
        /// </summary>
        [JsonProperty]
        public SendWebHookSettings Push { get; set; }

        public RefillWalletPercentSettings()
        {
            this.MaskItems = new List<WildcardItem>();
            this.ChequeText = Resources.RefillWalletPercentActionDefaultCheque;
            this.Notifications = new SendNotificationsSettings(null, Resources.RefillWalletActionDefaultSms);
            // The push text starts as the default notification text, so by default both channels
            // carry the same message.
            this.Push = new SendWebHookSettings(null, this.Notifications.Text);
        }
    }
}
