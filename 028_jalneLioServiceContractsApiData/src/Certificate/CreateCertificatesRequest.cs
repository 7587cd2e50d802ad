using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class CreateCertificatesRequest {
		/// <summary>
		/// Kept for serializers only.
		/// </summary>
		private CreateCertificatesRequest() {
		}

		/// <summary>
		/// Numbers are described by startingNumber and quantity instead of a list. Nothing is
		/// checked, so quantity may be zero or negative.
		/// </summary>
		public CreateCertificatesRequest( CertificateCounteragentType counteragentType, Guid? counteragentId, CertificateType certificateType, decimal nominal, int quantity, string startingNumber, int lifeTime, bool activate, Guid? seriesId, Guid organizationId ) {
			// counteragentType is not a required key here, so an absent value deserializes to the
			// enum's default member.
			CounteragentType = counteragentType;
			CounteragentId = counteragentId;
			CertificateType = certificateType;
			Nominal = nominal;
			Quantity = quantity;
			// StartingNumber is a string, so leading zeros survive, e.g. "0001" keeps four
			// characters. It is required on the wire.
			StartingNumber = startingNumber;
			LifeTime = lifeTime;
			Activate = activate;
			SeriesId = seriesId;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// Тип контрагента. Картой какого рода является выдаваемый сертификат.
		/// </summary>
		[DataMember( Name = "counteragentType" )]
		public CertificateCounteragentType CounteragentType { get; set; }

		/// <summary>
		/// Id первого контрагента. <br />
		/// Например, при выдаче именных карт этот Id должен принять значение ID гостя. <br />
		/// А при выдаче резервных карт этот Id с вероятностью 99% должен быть равен null.
		/// </summary>
		[DataMember( Name = "counteragentId" )]
		public Guid? CounteragentId { get; set; }

		/// <summary>
		/// Тип карты.
		/// </summary>
		[DataMember( Name = "certificateType", IsRequired = true )]
		public CertificateType CertificateType { get; set; }

		/// <summary>
		/// Сумма первоначального пополнения.
		/// </summary>
		[DataMember( Name = "nominal", IsRequired = true )]
		public decimal Nominal { get; set; }

		/// <summary>
		/// Количество сертификатов. Желательно указывать не более 1000 шт за один запрос.
		/// </summary>
		[DataMember( Name = "quantity", IsRequired = true )]
		public int Quantity { get; set; }

		/// <summary>
		/// Начальный номер. Если серия обязательна, номера начинаются с нуля.
		/// </summary>
		[DataMember( Name = "startingNumber", IsRequired = true )]
		public string StartingNumber { get; set; }

		/// <summary>
		/// Срок достижения. Сертификат, выустивший свой срок достижения, не может быть возвращен в обращение. 
		/// Если передано положительное число, то срок будет вычислен от сегодняшней даты.
		/// </summary>
		[DataMember( Name = "lifeTime", IsRequired = true )]
		public int LifeTime { get; set; }

		/// <summary>
		/// Активировать или создать в статусе неактивных.
		/// </summary>
		[DataMember( Name = "activate" )]
		public bool Activate { get; set; }

		/// <summary>
		/// Id серии в случае соблюдения серии номеров.
		/// </summary>
		[DataMember( Name = "seriesId" )]
		public Guid? SeriesId { get; set; }

		/// <summary>
		/// Id организации.
		/// </summary>
		[DataMember( Name = "organizationId" )]
		public Guid OrganizationId { get; set; }
	}
}
