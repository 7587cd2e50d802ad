/*
 * Configures one of the five custom counter slots for a company: which slot, what kind of counter,
 * its numeric parameter and its readiness. The constructor checks the slot and, for RFM counters,
 * the day range. Later changes go through Update or UpdateReadiness, which set LastModified only
 * when something actually changes. The setters are marked Obsolete, so assigning them directly
 * from a subclass produces warnings.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Counter
{
	public class CustomCounterSettings : BaseRevisionEntity, IMainToPosSyncedEntity, IMigratableToNetwork, ICompanyIdLinkedEntity
	{
		[UsedImplicitly]
		protected CustomCounterSettings()
		{
		}

		public CustomCounterSettings(short companyId, CounterPeriod period,
									 CustomCounterType counterType, int value,
									 CounterReadiness readiness = CounterReadiness.Default)
		{
			// Relies on Custom0 through Custom4 being next to each other in the enum. AllTime or
			// WeekBegin, for instance, throw here.
			if (period is < CounterPeriod.Custom0 or > CounterPeriod.Custom4)
			{
				throw new ArgumentOutOfRangeException(nameof(period), period, "Unsupported or not custom period.");
			}

			// Only RFM counters are range-checked. For RFM, 0 or 366 throws, while other types
			// accept any int.
			if (counterType == CustomCounterType.RFM && value is < 1 or > 365)
			{
				throw new ArgumentOutOfRangeException(nameof(value), value, $"Period should be more than 0 and up to 365 days for counter of type '{counterType}'.");
			}

			CompanyId = companyId;
			Period = period;
			CounterType = counterType;
			Value = value;
			WhenCreated = SystemTime.Now;
			Readiness = readiness;
		}

		public virtual short CompanyId { get; [Obsolete("Set company id using one of constructors")] protected set; }

		public virtual CounterPeriod Period { get; [Obsolete("Set counter period using constructor")] protected set; }

		public virtual CustomCounterType CounterType { get; [Obsolete("Use Update method")] protected set; }

		public virtual int Value { get; [Obsolete("Use Update method")] protected set; }

		public virtual CounterReadiness Readiness { get; [Obsolete("Use Update method")] protected set; }

		public virtual DateTime WhenCreated { get; [Obsolete("Set counter invalidation date using one of constructors")] protected set; }

		public virtual DateTime? LastModified { get; [Obsolete("Use Update method")] protected set; }


		public virtual void Update(CustomCounterType type, int value, CounterReadiness readiness)
		{
			// Unchanged input returns early, so LastModified keeps its old value. For example,
			// passing the current type, value and readiness again does nothing.
			if (Readiness == readiness && CounterType == type && Value == value)
			{
				return;
			}

			CounterType = type;
			Value = value;
			Readiness = readiness;

			LastModified = SystemTime.Now;
		}
		
		public virtual void UpdateReadiness(CounterReadiness readiness)
		{
			// Same early return as Update: LastModified changes only when readiness really
			// changes.
			if (Readiness == readiness)
			{
				return;
			}

			Readiness = readiness;
			LastModified = SystemTime.Now;
		}


		public override string ToString()
		{
			return $"Period: {Period}, Type: {CounterType}, Value: {Value}, Readiness: {Readiness}, Id: {Id}.";
		}

		public virtual void MigrateToNetwork(Network network)
		{
		}
	}
}
