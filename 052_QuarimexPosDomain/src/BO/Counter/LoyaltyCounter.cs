/*
 * Counter entity identified by id and period, with value equality: two counters are equal when
 * both Id and Period match.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Counter
{
	/// <summary>
	/// Общий счетчик для гостя, может использоваться в различных метриках
	/// </summary>
	public class LoyaltyCounter : BaseRevisionEntity
    {
		protected LoyaltyCounter()
		{
		}

		public LoyaltyCounter(Guid id, CounterPeriod period)
		{
			this.Id = id;
			Period = period;
		}

        /// <summary>
        /// Период
        /// </summary>
        public virtual CounterPeriod Period { get; protected set; }

        public override Boolean Equals(Object obj)
		{
			var other = obj as LoyaltyCounter;
			if (other != null)
			{
				if (Id.Equals(other.Id) && Period == other.Period)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Hashing Id alone agrees with Equals, because equal counters share an Id. Counters that
		/// differ only in Period hash alike but compare unequal.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return Id.GetHashCode();
		}

		public static Boolean operator ==(LoyaltyCounter left, LoyaltyCounter right)
		{
			// EqualityComparer.Default handles null operands and otherwise calls the overridden
			// Equals, so == and != follow the Id-and-Period rule.
			return EqualityComparer<LoyaltyCounter>.Default.Equals(left, right);
		}

		public static Boolean operator !=(LoyaltyCounter left, LoyaltyCounter right)
		{
			return !(left == right);
		}

	}
}
