using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	/// Этот класс нужен для возвращения результата операции, а присылаемый CardsIssueRequestContract является только запросом
	/// </summary>
	[DataContract]
	public class CardsIssueRequestResult
	{
		/// <summary>
		/// Номер запроса в системе jalneLio
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		/// <summary>
		/// Состояние запроса.
		/// </summary>
		[DataMember(IsRequired = true)]
		public CardsIssueRequestStatus Status { get; set; }

		/// <summary>
		/// Юридическое лицо, от имени которого идет работа.
		/// </summary>
		[DataMember(IsRequired = true)]
		public LegalEntity LegalEntity { get; set; }

		/// <summary>
		/// Запрошенное количество карт.
		/// </summary>
		[DataMember(IsRequired = true)]
        public Int64 Quantity { get; set; }

		/// <summary>
		/// В случаем получения карт, первый номер в полученном диапазоне.
		/// </summary>
		[DataMember(IsRequired = true)]
        public Int64? RangeBegining { get; set; }

		/// <summary>
		/// Время регистрации запроса.
		/// </summary>
		[DataMember(IsRequired = true)]
        public DateTime WhenRequested { get; set; }

		/// <summary>
		/// Время, когда запрос будет считаться истекшим.
		/// </summary>
		[DataMember(IsRequired = true)]
        public DateTime ExpirationDate { get; set; }
	}
}
