using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Запрос на удаление Magnet-карты у гостя.
	/// Если карта уже отсутствует, запрос нельзя считать неверным (вес равно ответ на запрос вернет Http код 200).
	/// </summary>
	[DataContract]
	public class RemoveMagnetCardRequest {
		/// <summary>
		/// Parameterless constructor for the serializer; code must use the public constructor.
		/// </summary>
		private RemoveMagnetCardRequest() {
		}

		/// <summary>
		/// Members here are not required, unlike DeleteMagnetCardRequest, so missing keys
		/// deserialize as an empty Guid and null.
		/// </summary>
		public RemoveMagnetCardRequest(Guid customerId, string cardTrack) {
			CustomerId = customerId;
			CardTrack = cardTrack;
		}

		/// <summary>
		/// Идентификатор клиента.
		/// </summary>
		[DataMember(Name = "customerId")]
		public Guid CustomerId { get; set; }

		/// <summary>
		/// Номер магнитной карты.
		/// </summary>
		[DataMember(Name = "cardTrack")]
		public string CardTrack { get; set; }
	}
}
