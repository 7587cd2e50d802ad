using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Запрос на удаление Magnet-карты у гостя.
	/// Если карта уже отсутствует, запрос нельзя считать неверным (вес равно ответ на запрос вернет Http код 200).
	/// Ответ (<see cref="DeleteMagnetCardResponse"/>) всегда пустой. Наличие комментариев в заголовке запроса "braratro-Comment" - опционально. 
	/// </summary>	
	[DataContract]	
	public class DeleteMagnetCardRequest {

		/// <summary>
		/// Parameterless constructor for the serializer only; callers must use the public one so
		/// both required members are set.
		/// </summary>
		private DeleteMagnetCardRequest() { }

		/// <summary>
		/// The track is stored as given; a null track is not rejected here but fails the IsRequired
		/// check when serialized.
		/// </summary>
		public DeleteMagnetCardRequest(Guid customerId, string cardTrack) {
			CustomerId = customerId;
			CardTrack = cardTrack;
		}

		/// <summary>
		/// Идентификатор клиента. 
		/// </summary>
		[DataMember(Name = "customerId", IsRequired = true)]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Номер магнитной карты. 
		/// </summary>
		[DataMember(Name = "cardTrack", IsRequired = true)]
		public string CardTrack { get; set; }
	}
}
