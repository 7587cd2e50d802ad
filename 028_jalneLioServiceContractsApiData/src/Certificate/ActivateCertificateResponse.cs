/*
 * Reports the outcome of a bulk activation as counts of total, succeeded and failed certificates
 * plus a list of per-item errors.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class ActivateCertificateResponse {
		/// <summary>
		/// Values are stored as given: nothing checks that succeeded plus failed equals total, and
		/// errors may be null.
		/// </summary>
		public ActivateCertificateResponse( int total, int succeeded, int failed, BulkOperationError[] errors ) {
			Total = total;
			Succeeded = succeeded;
			Failed = failed;
			Errors = errors;
		}

		/// <summary>
		/// Всего сертификатов.
		/// </summary>
		[DataMember( Name = "total" )]
		public int Total { get; private set; }

		/// <summary>
		/// Успешно активировано.
		/// </summary>
		[DataMember( Name = "succeeded" )]
		public int Succeeded { get; private set; }

		/// <summary>
		/// Не удалось активировать.
		/// </summary>
		[DataMember( Name = "failed" )]
		public int Failed { get; private set; }

		/// <summary>
		/// Ошибки.
		/// </summary>
		[DataMember( Name = "errors" )]
		public BulkOperationError[] Errors { get; private set; }
	}
}
