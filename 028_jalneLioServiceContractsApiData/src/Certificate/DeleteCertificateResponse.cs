/*
 * Reports the outcome of a bulk deletion as counts of total, deleted and not-found certificates
 * plus per-item errors.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class DeleteCertificateResponse {
		/// <summary>
		/// Counts are stored as passed; nothing ties deleted plus notFound to total, and errors may
		/// be null.
		/// </summary>
		public DeleteCertificateResponse( int total, int deleted, int notFound, BulkOperationError[] errors ) {
			Total = total;
			Deleted = deleted;
			NotFound = notFound;
			Errors = errors;
		}

		/// <summary>
		/// Всего сертификатов.
		/// </summary>
		[DataMember( Name = "total" )]
		public int Total { get; private set; }

		/// <summary>
		/// Успешно удалено.
		/// </summary>
		[DataMember( Name = "deleted" )]
		public int Deleted { get; private set; }

		/// <summary>
		/// Не найдено.
		/// </summary>
		[DataMember( Name = "notFound" )]
		public int NotFound { get; private set; }

		/// <summary>
		/// Ошибки.
		/// </summary>
		[DataMember( Name = "errors" )]
		public BulkOperationError[] Errors { get; private set; }
	}
}
