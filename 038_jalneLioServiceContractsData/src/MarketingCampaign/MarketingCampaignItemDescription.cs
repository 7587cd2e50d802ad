using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
    /// <summary>
    /// Описание действия/условия
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class MarketingCampaignItemDescription {
        /// <summary>
        /// Имя (для отображения)
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// Имя типа
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string TypeName { get; set; }
    }
}
