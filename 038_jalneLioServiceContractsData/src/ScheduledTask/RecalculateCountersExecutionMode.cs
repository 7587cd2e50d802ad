using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	/// <summary>
	/// Возможные варианты выполнения перерасчета
	/// </summary>
	[DataContract]
	public enum RecalculateCountersExecutionMode
	{
		/// <summary>Перерасчет с использованием hql запросов (устаревший механизм)</summary>
		[EnumMember]
		Default = 0,

		/// <summary>Перерасчет с использованием запросов к БД</summary>
		[EnumMember]
		SqlDbExecution = 1 
	}
}
