using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	/// <summary>
	/// Read-only view of one certificate. Private setters mean only this constructor or a
	/// serializer fills it.
	/// </summary>
	[DataContract]
	public class CertificateInfo {
		public CertificateInfo( Guid id, Guid? guestId, CertificateType certificateType, CertificateStatus status, string series, string number, decimal nominal, decimal balance, int lifeTimeDays, DateTimeOffset issueDate, DateTimeOffset? activationDate, DateTimeOffset? blockDate, string blockReason, bool isDeleted ) {
			Id = id;
			// GuestId is nullable yet marked required, so the key must be present while its value
			// may be null.
			GuestId = guestId;
			CertificateType = certificateType;
			Status = status;
			Series = series;
			Number = number;
			// Amounts are decimal, so fractions stay exact, e.g. 0.1 plus 0.2 gives exactly 0.3.
			Nominal = nominal;
			Balance = balance;
			LifeTimeDays = lifeTimeDays;
			// IssueDate is non-nullable. ActivationDate, BlockDate, BlockReason and Series may be
			// null.
			IssueDate = issueDate;
			ActivationDate = activationDate;
			BlockDate = blockDate;
			BlockReason = blockReason;
			IsDeleted = isDeleted;
		}

		/// <summary>
		/// ID сертификата.
		/// </summary>
		[DataMember( Name = "id", IsRequired = true )]
		public Guid Id { get; private set; }

		/// <summary>
		/// ID гостя.
		/// </summary>
		[DataMember( Name = "guestId", IsRequired = true )]
		public Guid? GuestId { get; private set; }

		/// <summary>
		/// Тип сертификата.
		/// </summary>
		[DataMember( Name = "certificateType", IsRequired = true )]
		public CertificateType CertificateType { get; private set; }

		/// <summary>
		/// Статус.
		/// </summary>
		[DataMember( Name = "status", IsRequired = true )]
		public CertificateStatus Status { get; private set; }

		/// <summary>
		/// Серия сертификата.
		/// </summary>
		[DataMember( Name = "series" )]
		public string Series { get; private set; }

		/// <summary>
		/// Номер сертификата.
		/// </summary>
		[DataMember( Name = "number", IsRequired = true )]
		public string Number { get; private set; }

		/// <summary>
		/// Номинал сертификата.
		/// </summary>
		[DataMember( Name = "nominal", IsRequired = true )]
		public decimal Nominal { get; private set; }

		/// <summary>
		/// Текущий баланс (остаток) по сертификату.
		/// </summary>
		[DataMember( Name = "balance", IsRequired = true )]
		public decimal Balance { get; private set; }

		/// <summary>
		/// Срок жизни сертификата.
		/// </summary>
		[DataMember( Name = "lifeTimeDays", IsRequired = true )]
		public int LifeTimeDays { get; private set; }

		/// <summary>
		/// Дата создания.
		/// </summary>
		[DataMember( Name = "issueDate", IsRequired = true )]
		public DateTimeOffset IssueDate { get; private set; }

		/// <summary>
		/// Дата активации.
		/// </summary>
		[DataMember( Name = "activationDate" )]
		public DateTimeOffset? ActivationDate { get; private set; }

		/// <summary>
		/// Дата блокировки.
		/// </summary>
		[DataMember( Name = "blockDate" )]
		public DateTimeOffset? BlockDate { get; private set; }

		/// <summary>
		/// Причина блокировки.
		/// </summary>
		[DataMember( Name = "blockReason" )]
		public string BlockReason { get; private set; }

		/// <summary>
		/// Удален.
		/// </summary>
		[DataMember( Name = "isDeleted", IsRequired = true )]
		public bool IsDeleted { get; private set; }
	}
}
