using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Запрос на получение категорий гостей. Всегда пустой.
	/// </summary>
	[DataContract]
	public class GetCategoriesRequest { }
}
