using System;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	///     Настройки оповещения о выполнении действия акции
	/// </summary>
	[System.Runtime.Serialization.DataContract]
    [ProtoBuf.ProtoContract]
	public class ActionNotificationsSettings {
		/// <summary>
		///     Id действия
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(1, IsRequired = true)]
		public Guid ActionId { get; set; }

		/// <summary>
		///     Название действия
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(2, IsRequired = true)]
		public string ActionName { get; set; }

		/// <summary>
		///     Тип действия
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = true)]
        [ProtoBuf.ProtoMember(3, IsRequired = true)]
		public string TypeName { get; set; }

		/// <summary>
		///     Признак необходимости принудительной отправки СМС
		/// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(4, IsRequired = false)]
		public bool? ForceSendSms { get; set; }

        /// <summary>
        ///     Признак необходимости переопределения настроек отправки оповещения
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(5, IsRequired = false)]
        public bool? UseCustomNotification { get; set; }

        /// <summary>
        ///     Тип оповещения
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(6, IsRequired = false)]
        public WalletNotificationType? WalletNotificationType { get; set; }

        /// <summary>
        ///     Признак необходимости принудительной отправки WebHook
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(7, IsRequired = false)]
        public bool? ForceSendWebHook { get; set; }

        /// <summary>
        ///     Признак отправки webhook
        /// </summary>
        [System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(8, IsRequired = false)]
        public bool? IsSendWebHook { get; set; }

        /// <summary>
        ///     Идентификатор точки для взаимодействия по webHook
        /// </summary>
		[System.Runtime.Serialization.DataMember(IsRequired = false)]
        [ProtoBuf.ProtoMember(9, IsRequired = false)]
        public Guid? WebHookEndpointId { get; set; }
    }
}
