/*
 * A loyalty counter for a company, identified by an Id the caller supplies and by its period.
 * Equality and hashing use only the Id, and == and != follow the same rule.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class LoyaltyCounter : BaseRevisionEntity, IMigratableToNetwork, ICompanyIdLinkedEntity
	{
		protected LoyaltyCounter()
		{
		}

		public LoyaltyCounter(ICompanyEntity companyEntity, Guid id, CounterPeriod period)
		{
			Id = id;
			Period = period;

			CompanyId = companyEntity.Company.Id;
		}

		public virtual CounterPeriod Period { get; protected set; }

		public override bool Equals(object obj)
		{
			var counter = obj as LoyaltyCounter;

			if (counter != null)
				return Id.Equals(counter.Id);
			return false;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public virtual void MigrateToNetwork(Network network)
		{
			CompanyId = network.CompanyId;
		}

		/// <summary>
		/// EqualityComparer handles nulls: two nulls are equal and one null is not. It calls Equals
		/// without going back through this operator.
		/// </summary>
		public static bool operator ==(LoyaltyCounter metric1, LoyaltyCounter metric2) => EqualityComparer<LoyaltyCounter>.Default.Equals(metric1, metric2);

		public static bool operator !=(LoyaltyCounter metric1, LoyaltyCounter metric2) => !(metric1 == metric2);

		public virtual short CompanyId { get; protected set; }
	}
}
