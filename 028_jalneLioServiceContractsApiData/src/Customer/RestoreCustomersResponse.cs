using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class RestoreCustomersResponse {
		/// <summary>
		/// The counts are stored unchecked; Restored plus NotFound is not forced to equal Total.
		/// </summary>
		public RestoreCustomersResponse(int total, int restored, int notFound) {
			Total = total;
			Restored = restored;
			NotFound = notFound;
		}

		/// <summary>
		/// Запрошенное кол-во для востановления.
		/// </summary>
		[DataMember(Name = "total")]
		public int Total { get; private set; }

		/// <summary>
		/// Количество востанновленных клиентов.
		/// </summary>
		[DataMember(Name = "restored")]
		public int Restored { get; private set; }

		/// <summary>
		/// Количество клиентов, которых не удалось найти. Если Total == NotFound, то ни одно востановление не произошло.
		/// </summary>
		[DataMember(Name = "notFound")]
		public int NotFound { get; private set; }
	}
}
