using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Counter
{
	/// <summary>
	/// Универсальный счетчик взаимодействия гостя с системой. Используется для анализа накопленной статистики гостя. Метрики и их значения
	/// хранятся в словаре, что позволяет использовать принцип расширения (Open-Closed principle).
	/// Рекомендуется использовать для организации реализации работы бонусной программы.
	/// </summary>
	public class GuestLoyaltyCounter : BaseSyncedRevisionEntity
	{
		/// <summary>
		/// NHibernate constructor. metricValues is filled later through ValuesJson.
		/// </summary>
		protected GuestLoyaltyCounter() { }

		public GuestLoyaltyCounter(Guest guest)
		{
			// Starts with no metrics, so any metric that is absent reads as missing, not as zero.
			metricValues = new Dictionary<Guid, decimal>();
			Guest = guest;
		}

		/// <summary>
		/// Клиент, чей счетчик использутся.
		/// </summary>
		public virtual Guest Guest
		{
			get;
			set;
		}

		/// <summary>
		/// Возвращает сопоставления метрик счетчика и их значений.
		/// </summary>
		public virtual IReadOnlyDictionary<Guid, decimal> MetricValues => metricValues;

		/// <summary>
		/// Задает новое значение элемента счетчика. Значение не может быть отрицательным.
		/// </summary>
		/// <param name="metricId">Идентификатор метрики.</param>
		/// <param name="value">Новое значение метрики.</param>
		public virtual void SetMetricValue(Guid metricId, decimal value)
		{
			// Rejects negatives before writing, so a failed call leaves existing values unchanged.
			if (value < decimal.Zero)
				throw new ArgumentOutOfRangeException(nameof(value), value, "Attempt to add negative number into GuestLoyaltyCounter value.");

			// Indexer assignment adds a new metric or overwrites an existing one; a duplicate id
			// replaces the old value.
			metricValues[metricId] = value;
		}

		/// <summary>
		/// Задает новый набор необходимых значений.
		/// </summary>
		/// <param name="values">Новый набор значений. Если какой-то метрики в нем нет - она будет иметь значение 0 .</param>
		public virtual void SetMetricValues(IReadOnlyDictionary<Guid, decimal> values)
		{
			if (values == null)
				throw new ArgumentNullException(nameof(values));

			// All values are checked before any replacement, so a single negative rejects the
			// whole set and keeps the old values.
			if (values.Values.Any(x => x < decimal.Zero))
				throw new ArgumentOutOfRangeException(nameof(values), values.ToJson(), "Attempt to add negative number into GuestLoyaltyCounter value.");

			// Copies the input so later changes to the caller's dictionary do not leak in. Metrics
			// missing from it are dropped.
			this.metricValues = values.ToDictionary(x => x.Key, x => x.Value);
		}

		#region Implementation

		/// <summary>
		/// Persisted form of the metrics. NHibernate reads and writes this JSON instead of the
		/// dictionary itself.
		/// </summary>
		protected virtual string ValuesJson
		{
			get { return MetricValues.ToJson(); }
			// A null column loads as an empty dictionary, so MetricValues is never null after
			// loading.
			set { metricValues = value == null ? new Dictionary<Guid, decimal>() : value.FromJson<Dictionary<Guid, decimal>>(); }
		}

		private Dictionary<Guid, decimal> metricValues;

		#endregion
	}
}
