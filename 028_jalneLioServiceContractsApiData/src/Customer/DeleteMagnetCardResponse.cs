using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Ответ на запрос на удаление Magnet-карты у гостя.
	/// Всегда пустой, т.к. ошибке в запросе на удаление карты не соответствует ошибка сервера, а ответ 202 (Accept).
	/// В случае если карты не существует, вернётся 200 (OK).
	/// </summary>
	[DataContract]
	public class DeleteMagnetCardResponse {}
}
