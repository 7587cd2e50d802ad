/*
 * Revisioned entity pairing an id with a counting period, compared by value over both. The
 * equality operators go through Equals, so == never compares references.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.BO.DB;


namespace Quarimex.Pos.Domain.BO.Counter
{
    public class LoyaltyCounter : BaseRevisionEntity
    {
        protected LoyaltyCounter()
        {
        }
        
        public LoyaltyCounter(Guid id, CounterPeriod period)
        {
            Id = id;
            this.Period = period;
        }
        
        public virtual CounterPeriod Period { get; protected set; }

        /// <summary>
        /// True only for another LoyaltyCounter, or a subclass, with the same Id and Period; null
        /// or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as LoyaltyCounter;

            if(null != other)
            {
                return Id.Equals(other.Id)
                    && Period == other.Period;
            }

            return false;
        }
        
        /// <summary>
        /// Hashing Id alone stays consistent with Equals, because equal objects always share an Id.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(LoyaltyCounter left, LoyaltyCounter right)
        {
            // The default comparer deals with nulls before calling Equals, so two nulls are equal
            // and a single null is unequal.
            return EqualityComparer<LoyaltyCounter>.Default.Equals(left, right);
        }


        public static bool operator !=(LoyaltyCounter left, LoyaltyCounter right)
        {
            return !(left == right);
        }
    }
}
