using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
	/// <summary>
	/// Запрос на чтение всех сертификатов организации
	/// </summary>
	[DataContract(Name = "synchronizeCertificatesRequest")]
	public class SynchronizeCertificatesRequest
	{
		/// <summary>
		/// Номер последней полученной ревизии. Сервер возвращает только объекты с более старшей ревизией
		/// </summary>
		[DataMember(Name = "maxKnownRevision", IsRequired = true)]
		public long MaxKnownRevision { get; set; }
	}
}
