using System;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	///     Настройки оповещения о выполнении акции
	/// </summary>
    [System.Runtime.Serialization.DataContract]
    [ProtoBuf.ProtoContract]
	public class MarketingCampaignNotificationsSettings {

        /// <summary>
		///     Id акции
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
		public Guid MarketingCampaignId { get; set; }

		/// <summary>
		///     Название акции
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
		public string MarketingCampaignName { get; set; }

		/// <summary>
		///     Настройки оповещения по привязкам
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(3, IsRequired = true)]
		public BindingNotificationsSettings[] Bindings { get; set; } = Array.Empty<BindingNotificationsSettings>();
	}
}
