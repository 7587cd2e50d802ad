using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data.Guests;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Certificates
{
	/// <summary>
	/// Adds certificate-specific counts to BaseImportResult.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class ImportCertificatesResult : BaseImportResult
	{
		/// <summary>
		/// Количество импортированных сертификатов.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public int Imported { get; set; }

		/// <summary>
		/// Количество сертификатов, которые уже были в базе.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public int Exists { get; set; }

		/// <summary>
		/// Количество сертификатов, которые уже были в базе, но были удалены.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public int ExistsDeleted { get; set; }
		/// <summary>
		/// While this is set, the counts above should not be read as the final outcome.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public bool ImportIsNotFinished { get; set; }
	}
}
