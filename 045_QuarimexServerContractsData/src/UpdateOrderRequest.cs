using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Deliveries;

namespace Quarimex.Server.Contracts.Data
{
	/// <summary>
	/// Описание запроса на обновление заказа
	/// </summary>
	[DataContract( Name = "updateOrderRequest" )]
	public sealed class UpdateOrderRequest
	{
		/// <summary>
		/// Запрашиваемый заказ
		/// </summary>
		[DataMember( Name = "order" )]
		public Order Order { get; set; }

		/// <summary>
		/// Информация о доставке
		/// </summary>
		[DataMember( Name = "delivery", IsRequired = false )]
		public Delivery Delivery { get; set; }

		/// <summary>
		/// Перечень идентификаторов акций, которые НЕ следует исключать из расчета скидок данного заказа.
		/// </summary>
		[DataMember( Name = "applicableMarketingCampaignIds" )]
		public Guid[] ApplicableMarketingCampaignIds { get; set; }

		/// <summary>
		/// И всё-таки введённые номера гостевых карт, сертификатов и купонов
		/// </summary>
		[DataMember( Name = "coupons", IsRequired = false )]
		public string[] Coupons { get; set; }

		/// <summary>
		/// Определяет режим печати товара
		/// </summary>
		[DataMember( Name = "chequeGenerationMode", IsRequired = false )]
		public ChequeGenerationMode ChequeGenerationMode { get; set; }
	}
}
