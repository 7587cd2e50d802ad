using System;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	///     Настройки оповещения о выполнении действий привязки
	/// </summary>
	[System.Runtime.Serialization.DataContract]
    [ProtoBuf.ProtoContract]
	public class BindingNotificationsSettings {
		/// <summary>
		///     Id привязки
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
		public Guid BindingId { get; set; }

        /// <summary>
        ///     Раздел акции, к которому относится привязка
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
		public ActionConditionSection Section { get; set; }

		/// <summary>
		///     Настройки оповещения по действиям
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(3, IsRequired = true)]
		public ActionNotificationsSettings[] Actions { get; set; } = Array.Empty<ActionNotificationsSettings>();
	}
}
