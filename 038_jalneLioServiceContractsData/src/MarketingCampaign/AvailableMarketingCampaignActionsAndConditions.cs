using System.Collections.Generic;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
    /// <summary>
    /// Описание доступных действий и условий для акций
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [ProtoBuf.ProtoContract]
    public class AvailableMarketingCampaignActionsAndConditions {
        /// <summary>
        /// Доступные действия
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
        public List<MarketingCampaignItemDescription> Actions { get; set; } = new List<MarketingCampaignItemDescription>();

        /// <summary>
        /// Доступные условия
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
        public List<MarketingCampaignItemDescription> Conditions { get; set; } = new List<MarketingCampaignItemDescription>();
    }
}
