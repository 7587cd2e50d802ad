using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Certificate {
	[DataContract]
	public class CreateCertificatesByNumbersRequest {
		/// <summary>
		/// Kept for serializers only.
		/// </summary>
		private CreateCertificatesByNumbersRequest() {
		}

		/// <summary>
		/// Nothing is validated: numbers may be null or hold duplicates, and nominal and lifeTime
		/// take any value. Unlike CreateCertificatesRequest, counteragentType is a required key
		/// here.
		/// </summary>
		public CreateCertificatesByNumbersRequest( CertificateCounteragentType counteragentType, Guid? counteragentId, CertificateType certificateType, decimal nominal, string[] numbers, int lifeTime, bool activate, Guid? seriesId, Guid organizationId ) {
			CounteragentType = counteragentType;
			CounteragentId = counteragentId;
			CertificateType = certificateType;
			Nominal = nominal;
			Numbers = numbers;
			LifeTime = lifeTime;
			Activate = activate;
			// seriesId and counteragentId are nullable and optional. OrganizationId is optional
			// too, so a missing key gives Guid.Empty.
			SeriesId = seriesId;
			OrganizationId = organizationId;
		}

		/// <summary>
		/// Тип контрагента. Картой какого рода является выдаваемый сертификат.
		/// </summary>
		[DataMember( Name = "counteragentType", IsRequired = true )]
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
		/// Номера. Желательно не предоставлять менее 10 шт за один запрос.
		/// </summary>
		[DataMember( Name = "numbers", IsRequired = true )]
		public string[] Numbers { get; set; }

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
