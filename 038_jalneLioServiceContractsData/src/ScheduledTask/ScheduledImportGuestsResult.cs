using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	/// <summary>
	/// Результат импорта гостей по расписанию
	/// </summary>
	[DataContract]
	public class ScheduledImportGuestsResult
	{
		/// <summary>
		/// Количество импортированных гостей
		/// </summary>
		[DataMember]
		public int Imported { get; set; }

		/// <summary>
		/// Количество добавленных гостей, потому что гость присутствовал в несколько ресторанов
		/// </summary>
		[DataMember]
		public int Exists { get; set; }

		/// <summary>
		/// Количество провальных импортавов (гость не соответстствовал условиям импорта)
		/// </summary>
		[DataMember]
		public int Failed { get; set; }

		/// <summary>
		/// Обработанные гости (импортированы/добавлены/не соответствовали условиям)
		/// </summary>
		public int Processed { get { return Imported + Exists + Failed; } }
	}
}
