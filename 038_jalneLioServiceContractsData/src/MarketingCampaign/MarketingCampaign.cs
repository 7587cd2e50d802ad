using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;
using ProtoBuf;

#nullable enable

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	/// Маркетинговая акция
	/// </summary>
	[DataContract]
    [ProtoContract]
	public class MarketingCampaign {
        /// <summary>
        /// PeriodFrom and PeriodTo are carried over gRPC as GrpcDateTime in these backing fields,
        /// tags 7 and 8. The public DateTime properties are ignored by protobuf and serve only WCF.
        /// </summary>
        [IgnoreDataMember]
        [ProtoMember(7)]
        private CommonGrpc.Data.GrpcDateTime? periodFrom;
        [IgnoreDataMember]
        [ProtoMember(8)]
        private CommonGrpc.Data.GrpcDateTime? periodTo;

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

        /// <summary>
        /// Может удерживать денежные средства
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
		public bool CanHoldMoney { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
		public string Name { get; set; }

        /// <summary>
        /// Признак того, включена ли акция
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
		public bool IsActive { get; set; }

        /// <summary>
        /// Признак того, включена ли акция, по времени действия
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
		public bool IsActiveByDates { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
		public string Description { get; set; }

		/// <summary>
		///     Начало периода действия акции. Может быть не задано.
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoIgnore]
		public DateTime PeriodFrom {
            // An unset start comes back as default(DateTime) rather than null, because this
            // property is not nullable. Callers treat DateTime.MinValue as "not set".
            get => periodFrom?.ToDateTime() ?? default;
            // Relies on a conversion from DateTime to GrpcDateTime. Assigning default stores a
            // non-null value, so it will later read back as default again.
            set => periodFrom = value;
        }

		/// <summary>
		///     Окончание периода действия акции. Может быть не задано.
		/// </summary>
		[DataMember(IsRequired = true)]
        [ProtoIgnore]
		public DateTime? PeriodTo {
            // Unlike PeriodFrom, an unset end stays null on both WCF and gRPC.
            get => periodTo?.ToDateTime();
            set => periodTo = value;
        }

        /// <summary>
        ///     ID сети, создавшей акцию
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(9, IsRequired = false)]
        public Guid? OriginNetworkId { get; set; }

        /// <summary>
        ///     ID ресторана, создавшего акцию
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(10, IsRequired = false)]
        public Guid? OriginOrganizationId { get; set; }

		/// <summary>
		///     Описание акции для клиента
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoMember(11, IsRequired = false)]
		public string DescriptionForUsers { get; set; }

        /// <summary>
		///     Название акции для клиента
		/// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(12, IsRequired = false)]
        public string? NameForUser { get; set; }

		/// <summary>
		///     Название акции для клиента без форматирования
		/// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(13, IsRequired = false)]
        public string? NameForUserText { get; set; }

		/// <summary>
		///     Название акции для клиента с HTML-форматированием
		/// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(14, IsRequired = false)]
        public string? NameForUserHtml { get; set; }

		/// <summary>
		///     Url картинки, отображаемой в мобильном приложении
		/// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(15, IsRequired = false)]
		public string? ImageUrl { get; set; }

		/// <summary>
		///     Тип акции
		/// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(16, IsRequired = false)]
		public BraratroWebPromotionType BraratroWebPromotionType { get; set; }
	}
}
