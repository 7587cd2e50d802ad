/*
 * Keeps a guest's loyalty metric values as a list of metric-id and amount pairs, stored as one
 * JSON string through ValuesJson. Update adds a signed difference to one metric, or creates the
 * metric if it is missing. SetValues replaces the whole list, and CounterValues returns a
 * dictionary snapshot. A MetricValue rejects negative amounts whenever it is built or changed
 * through its constructor or ValidateAndSetMetricValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Brarovo.Framework.Common;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Counter
{
	/// <summary>
	/// En, Counter of loyalty metrics for guest (sli)
	/// Ru, Счетчик для лоялти метрик у гостя (sli)
	/// </summary>
	public class GuestLoyaltyCounter : BaseRevisionEntity, IMainToPosSyncedEntity
	{
		protected GuestLoyaltyCounter()
		{
		}

		public GuestLoyaltyCounter(SpecificLoginInfo specificLoginInfo)
		{
			CounterValuesInternal = new List<MetricValue>();

			SpecificLoginInfo = specificLoginInfo;
			Company = specificLoginInfo.Company;
			CompanyId = specificLoginInfo.Company.Id;
		}

		public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }

		protected virtual IList<MetricValue> CounterValuesInternal { get; set; }

		/// <summary>
		/// Builds a new dictionary on every read. Duplicate metric ids in the list would make
		/// ToDictionary throw.
		/// </summary>
		public virtual IReadOnlyDictionary<Guid, decimal> CounterValues => 
			CounterValuesInternal.ToDictionary(mv => mv.CounterId, mv => mv.Value);

		public virtual void Update(Guid metricId, decimal diff)
		{
			// SingleOrDefault throws if the same metric id appears twice. A missing metric is
			// added with diff as its starting value, so a negative first diff throws.
			var metric = CounterValuesInternal.SingleOrDefault(m => m.CounterId == metricId);

			if (metric == null)
			{
				CounterValuesInternal.Add(new MetricValue(metricId, diff, Id));
			}
			else
			{
				// Example: a stored 5 with diff -3 becomes 2. A diff of -7 would give -2, which
				// throws and leaves 5 in place.
				metric.ValidateAndSetMetricValue(metric.Value + diff, Id);
			}
		}

		public virtual void SetValues(IEnumerable<(Guid key, decimal value)> values)
		{
			// The list is cleared before anything is added. If a negative value appears partway
			// through, the call throws and only the earlier entries remain.
			CounterValuesInternal.Clear();
			foreach (var (key, value) in values)
			{
				CounterValuesInternal.Add(new MetricValue(key, value, Id));
			}
		}

		public virtual void SetValues(IEnumerable<KeyValuePair<Guid, decimal>> values)
		{
			CounterValuesInternal.Clear();
			foreach (var (key, value) in values)
			{
				CounterValuesInternal.Add(new MetricValue(key, value, Id));
			}
		}

		protected virtual string ValuesJson
		{
			get { return CounterValuesInternal.ToJson(); }
			set
			{
				// A null JSON string gives an empty list instead of null, so the other members can
				// use the list directly.
				CounterValuesInternal = value == null
					? new List<MetricValue>()
					: value.FromJson<List<MetricValue>>();
			}
		}

		[UsedImplicitly]
		public virtual Company Company { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

		[DataContract]
		public class MetricValue
		{
			protected MetricValue() { }

			public MetricValue(Guid counterId, decimal value, Guid guestCounterId)
			{
				CounterId = counterId;

				ValidateAndSetMetricValue(value, guestCounterId);
			}

			[DataMember]
			public Guid CounterId { get; private set; }

			[DataMember]
			public decimal Value { get; protected set; }

			public void ValidateAndSetMetricValue(decimal value, Guid guestCounterId)
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(nameof(value), value,
						$"Attempt to add negative number into {nameof(GuestLoyaltyCounter)} value. CounterId {guestCounterId}, metricId {CounterId}.");
				}

				Value = value;
			}
		}
	}
}
