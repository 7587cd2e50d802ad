using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	/// Маркетинговая акция
	/// </summary>
	[DataContract]
	public class MarketingCampaignInfo {
		/// <summary>
		/// Id
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		/// <summary>
		/// Признак того, включена ли акция
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool IsActive { get; set; }

		/// <summary>
		/// Признак того, включена ли акция, по времени действия
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool IsActiveByDates { get; set; }

		/// <summary>
		///     Начало периода действия акции. Может быть не задано.
		/// </summary>
		[DataMember(IsRequired = true)]
		public DateTime PeriodFrom { get; set; }

		/// <summary>
		///     Окончание периода действия акции. Может быть не задано.
		/// </summary>
		[DataMember(IsRequired = true)]
		public DateTime? PeriodTo { get; set; }

		/// <summary>
		///     ID сети, создавшей акцию
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid? OriginNetworkId { get; set; }

		/// <summary>
		///     ID ресторана, создавшего акцию
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid? OriginOrganizationId { get; set; }

		/// <summary>
		///     Описание акции для клиента
		/// </summary>
		[DataMember(IsRequired = true)]
		public string DescriptionForUsers { get; set; }

		/// <summary>
		///     Название акции для клиента без форматирования
		/// </summary>
		[DataMember(IsRequired = true)]
		public string NameForUserText { get; set; }

		/// <summary>
		///     Url картинки, отображаемой в мобильном приложении
		/// </summary>
		[DataMember(IsRequired = true)]
		public string ImageUrl { get; set; }

		/// <summary>
		/// Признаками, является ли акция клиентской
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool IsStored { get; set; }

		/// <summary>
		/// Короткий url акции
		/// </summary>
		[DataMember(IsRequired = true)]
		public string ShortUrl { get; set; }
    }
}
