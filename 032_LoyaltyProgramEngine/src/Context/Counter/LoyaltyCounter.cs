/*
 * Identifies a loyalty counter by a Guid and carries the period it counts over. Equality, hashing
 * and the text form all rest on the Id alone, so two counters with the same Id but different
 * periods compare equal.
 */
using jalneLio.Common.Enums;

using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context.Counter
{
    public class LoyaltyCounter
    {
        #region Constructors

        public LoyaltyCounter(Guid id, CounterPeriod period)
        {
            Id = id;
            Period = period;
        }

        #endregion Constructors

        #region Properties

        public Guid Id { get; }

        public CounterPeriod Period { get; private set; }

        #endregion Properties

        #region Public methods

        public override bool Equals(object obj)
        {
            var other = obj as LoyaltyCounter;
            // Period is left out of the comparison, which matches GetHashCode hashing only the Id.
            return other != null && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return Id.ToString();
        }

        #endregion Public methods

        #region Statics

        /// <summary>
        /// EqualityComparer.Default handles nulls before it calls the Equals override: two nulls
        /// compare equal, and one null gives false.
        /// </summary>
        public static bool operator ==(LoyaltyCounter counter1, LoyaltyCounter counter2)
        {
            return EqualityComparer<LoyaltyCounter>.Default.Equals(counter1, counter2);
        }

        public static bool operator !=(LoyaltyCounter counter1, LoyaltyCounter counter2)
        {
            return !(counter1 == counter2);
        }

        #endregion
    }
}
