/*
 * Holds the notification options for a corporate nutrition program, serialized for DataContract
 * and protobuf-net: the wallet notification switch and type, a webhook switch with its endpoint
 * id, and per-campaign settings.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.MarketingCampaign;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.CorporateNutritionOrganization {
	[DataContract]
    [ProtoContract]
	public class CorporateNutritionOrganizationNotificationsSettings {
		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public bool IsSendWalletNotification { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public WalletNotificationType WalletNotificationType { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public bool IsSendWebHook { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public Guid? WebHookEndpointId { get; set; }

        /// <summary>
        /// Starts as an empty array rather than null, so code reading a newly built instance can
        /// iterate it without a null check.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public MarketingCampaignNotificationsSettings[] CampaignsSettings { get; set; } = Array.Empty<MarketingCampaignNotificationsSettings>();

	}
}
