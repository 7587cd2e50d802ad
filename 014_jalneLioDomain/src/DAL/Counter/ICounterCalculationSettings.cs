using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL.Counter
{
	/// <summary>
	/// Настройки расчета счетчиков
	/// </summary>
	public interface ICounterCalculationSettings
	{
		/// <summary>
		/// Получает перечень периодов расчета.
		/// </summary>
		CounterPeriodsMask Periods { get; }

		/// <summary>
		/// Получает метрику расчета.
		/// </summary>
		CounterMetric Metric { get; }

		/// <summary>
		/// Получает тип расчета.
		/// </summary>
		CountersCalculationMode Mode { get; }

		/// <summary>
		/// Получет режим обновления значений.
		/// </summary>
		CounterValueUpdateMode ValueUpdateMode { get; }

		/// <summary>
		/// Ид-р компании
		/// </summary>
		short CompanyId { get; }
	}
}
