using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	/// <summary>
	/// Ответ на запрос удаления клиента. 
	/// </summary>
	[DataContract]
	public class DeleteCustomersResponse {

		/// <summary>
		/// Stores the counts as given without checking them, so nothing here enforces that Deleted
		/// plus NotFound equals Total.
		/// </summary>
		public DeleteCustomersResponse(int total, int deleted, int notFound) {
			Total = total;
			Deleted = deleted;
			NotFound = notFound;
		}

		/// <summary>
		/// Запрошенное кол-во для удаления. 
		/// </summary>
		[DataMember(Name = "total")]
		public int Total { get; private set; }

		/// <summary>
		/// Количество удалённых клиентов. 
		/// </summary>
		[DataMember(Name = "deleted")]
		public int Deleted { get; private set; }

		/// <summary>
		/// Количество клиентов, которые не были найдены. Если Total == NotFound, то ни одного удаления не произошло. 
		/// </summary>
		[DataMember(Name = "notFound")]
		public int NotFound { get; private set; }
	}
}
