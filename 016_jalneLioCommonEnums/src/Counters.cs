/*
 * Enums that describe guest counters: which metric is counted, over which period, and with which
 * custom setup, plus flag masks that select several metrics, periods or metric-period pairs at
 * once. CounterMetric and CounterPeriod number their members one after another, while the matching
 * mask enums give each member its own bit. AffectedCounters packs one bit per metric-period pair
 * into a single int, and its bit order does not follow the period order.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Bits 1, 2, 4 and 8 follow CounterMetric 0 to 3 in the same order, so for those four the bit
    /// is 1 &lt;&lt; (int)metric; AllTimeSum and AllTimeVisits have no bit here.
    /// </summary>
    [DataContract(Name = "counterMetricsMask")]
    [Flags]
    public enum CounterMetricsMask
    {
        [EnumMember]
        RefillWalletCount = 1,
        [EnumMember]
        OrdersSum = 2,
        [EnumMember]
        OrdersCount = 4,
        [EnumMember]
        PayFromWallet = 8
    }

    [DataContract(Name = "counterMetric")]
    public enum CounterMetric
    {
        [EnumMember]
        RefillWalletCount = 0,

        [EnumMember]
        OrdersSum = 1,

        [EnumMember]
        OrdersCount = 2,

        [EnumMember]
        PayFromWallet = 3,

        // All-time totals kept in the archive.
        AllTimeSum = 4,
        AllTimeVisits = 5
    }

    [DataContract(Name = "counterPeriod")]
    public enum CounterPeriod
    {
        [EnumMember]
        AllTime = 0,
        [EnumMember]
        Day = 1,
        [EnumMember]
        Week = 2,
        [EnumMember]
        Month = 3,
        [EnumMember]
        Quarter = 4,
        [EnumMember]
        Year = 5,
        [EnumMember]
        WeekBegin = 6,
        [EnumMember]
        MonthBegin = 7,
        [EnumMember]
        Custom0 = 8,
        [EnumMember]
        Custom1 = 9,
        [EnumMember]
        Custom2 = 10,
        [EnumMember]
        Custom3 = 11,
        [EnumMember]
        Custom4 = 12,

        // Names used by jalneLio.Domain.
        DAY = Day,
        WEEK = Week,
        MONTH = Month
    }

    [DataContract(Name = "customCounterType")]
    public enum CustomCounterType
    {
        /// <summary>
        /// Days and SlicePeriod take the implicit values 0 and 1; RFM is set to 2 but lacks
        /// EnumMember, so it is outside the data contract.
        /// </summary>
        [EnumMember]
        Days,

        [EnumMember]
        SlicePeriod,

        // Window in days of the RFM report.
        RFM = 2
    }

    [Flags]
    public enum CounterPeriodsMask
    {
        None = 0,
        /// <summary>
        /// Bit n stands for CounterPeriod value n; for example, Quarter (4) is 1 &lt;&lt; 4 = 16.
        /// </summary>
        AllTime = 1 << 0,
        Day = 1 << 1,
        Week = 1 << 2,
        Month = 1 << 3,
        Quarter = 1 << 4,
        Year = 1 << 5,
        WeekBegin = 1 << 6,
        MonthBegin = 1 << 7,
        Custom0 = 1 << 8,
        Custom1 = 1 << 9,
        Custom2 = 1 << 10,
        Custom3 = 1 << 11,
        Custom4 = 1 << 12,
    }

    /// <summary>
    /// Значения счётчиков гостей
    /// </summary>
    [Flags]
    public enum AffectedCounters
    {
        #region RefillWalletCount

        /// <summary>
        /// Bits are not grouped by metric: OrdersCountMonthBegin is bit 16 and OrdersSumMonthBegin
        /// is bit 17, after the PayFromWallet bits 13 to 15, and the custom periods use bits 18 to
        /// 27.
        /// </summary>
        RefillWalletCountDay = 1 << 0,

        #endregion

        #region OrdersSum

        OrdersSumDay = 1 << 1,
        OrdersSumWeek = 1 << 2,
        OrdersSumMonth = 1 << 3,
        OrdersSumQuarter = 1 << 4,
        OrdersSumYear = 1 << 5,
        OrdersSumAllTime = 1 << 6,
        OrdersSumMonthBegin = 1 << 17,

        OrdersSumCustom0 = 1 << 18,
        OrdersSumCustom1 = 1 << 19,
        OrdersSumCustom2 = 1 << 20,
        OrdersSumCustom3 = 1 << 21,
        OrdersSumCustom4 = 1 << 22,

        /// <summary>
        /// Twelve bits: 1 to 6, 17, and 18 to 22.
        /// </summary>
        AllOrdersSumPeriods = OrdersSumDay | OrdersSumWeek | OrdersSumMonth | OrdersSumQuarter | OrdersSumYear |
            OrdersSumAllTime | OrdersSumMonthBegin |
            OrdersSumCustom0 | OrdersSumCustom1 | OrdersSumCustom2 | OrdersSumCustom3 | OrdersSumCustom4,

        #endregion

        #region OrdersCount

        OrdersCountAllTime = 1 << 7,
        OrdersCountDay = 1 << 8,
        OrdersCountWeek = 1 << 9,
        OrdersCountMonth = 1 << 10,
        OrdersCountQuarter = 1 << 11,
        OrdersCountYear = 1 << 12,
        OrdersCountMonthBegin = 1 << 16,

        OrdersCountCustom0 = 1 << 23,
        OrdersCountCustom1 = 1 << 24,
        OrdersCountCustom2 = 1 << 25,
        OrdersCountCustom3 = 1 << 26,
        OrdersCountCustom4 = 1 << 27,

        /// <summary>
        /// Twelve bits: 7 to 12, 16, and 23 to 27; bits 28 to 31 are free, and bit 31 would make
        /// the int negative.
        /// </summary>
        AllOrdersCountPeriods = OrdersCountAllTime | OrdersCountDay | OrdersCountWeek | OrdersCountMonth | OrdersCountQuarter | OrdersCountYear |
            OrdersCountMonthBegin |
            OrdersCountCustom0 | OrdersCountCustom1 | OrdersCountCustom2 | OrdersCountCustom3 | OrdersCountCustom4,

        #endregion

        #region PayFromWallet

        PayFromWalletDay = 1 << 13,
        PayFromWalletWeekBegin = 1 << 14,
        PayFromWalletMonthBegin = 1 << 15,

        AllPayFromWalletPeriods = PayFromWalletDay | PayFromWalletWeekBegin | PayFromWalletMonthBegin,

        #endregion

        #region All

        /// <summary>
        /// The only refill period, so this equals RefillWalletCountDay (1); no member is named for
        /// 0.
        /// </summary>
        AllRefillWalletCountPeriods = RefillWalletCountDay
        #endregion
    }
}
