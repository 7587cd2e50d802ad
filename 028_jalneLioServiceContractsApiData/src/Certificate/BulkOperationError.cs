using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class BulkOperationError {
		private BulkOperationError() {
		}

		/// <summary>
		/// Key names the item within a batch, such as a certificate number. Neither argument is
		/// checked for null.
		/// </summary>
		public BulkOperationError( string key, string error ) {
			Key = key;
			Error = error;
		}

		/// <summary>
		/// Ключ для идентификации при пакетной обработке (например, номер сертификата).
		/// </summary>
		[DataMember( Name = "key" )]
		public string Key { get; set; }

		/// <summary>
		/// Вставка из сообщения об ошибке.
		/// </summary>
		[DataMember( Name = "error" )]
		public string Error { get; set; }
	}
}
