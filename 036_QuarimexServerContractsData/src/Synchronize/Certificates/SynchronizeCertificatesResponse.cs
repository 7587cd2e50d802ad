using System.Linq;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
	/// <summary>
	/// Результат запроса синхронизации
	/// </summary>
	[DataContract(Name = "synchronizeCertificatesResponse")]
	public class SynchronizeCertificatesResponse
	{
		/// <summary>
		/// The certificates array is stored as passed; MaxRevision is what the terminal sends back
		/// as MaxKnownRevision on its next request.
		/// </summary>
		public SynchronizeCertificatesResponse(Certificate[] certificates, long maxRevision)
		{
			Certificates = certificates;
			MaxRevision = maxRevision;
		}
		/// <summary>
		/// Массив сертификатов
		/// </summary>
		[DataMember(Name = "certificates", IsRequired = true)]
		public Certificate[] Certificates { get; private set; }

		/// <summary>
		/// Номер последней ревизии. Используется для последующих синхронизаций
		/// </summary>
		[DataMember(Name = "maxRevision", IsRequired = true)]
		public long MaxRevision { get; private set; }

		/// <summary>
		/// Throws if Certificates is null, which can happen when the array is passed as null.
		/// </summary>
		public bool IsNotEmpty => Certificates.Any();
	}
}
