using System.Collections.Generic;

using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context.Counter
{
    /// <summary>
    /// Допустимые периоды для метрик
    /// </summary>
    public static class AllowedCounterPeriods
    {
        #region Static methods

        /// <summary>
        /// Возвращает <c>true</c>, если метрике можно назначить период, иначе <c>false</c>.
        /// </summary>
        /// <param name="metric">Метрика.</param>
        /// <param name="period">Период.</param>
        public static bool IsAllowed(CounterMetric metric, CounterPeriod period) =>
            (DictMasks[metric] & period.ToCounterPeriodsMask()) != CounterPeriodsMask.None;

        /// <summary>
        /// Возвращает разрешённые периоды для метрики.
        /// </summary>
        /// <param name="metric">Метрика, для которой требуется получить разрешённые периоды.</param>
        /// <returns>Массив разрешённых для метрики периодов.</returns>
        public static CounterPeriod[] GetAllowedPeriods(CounterMetric metric) => Dict[metric];

        #endregion Static methods
        #region Static fields

        /// <summary>
        /// Static initializers run in the order written. These fields must stay above Dict and
        /// DictMasks, or those tables would capture null arrays and default masks. The values are
        /// read once, when the type is initialized.
        /// </summary>
        readonly static CounterPeriod[] GuestCounterPeriods = Context.Counter.CounterPeriodExtensions.GuestCounterPeriods;
        /// <summary>
        /// Each entry in DictMasks must cover the same periods as the array for that metric in
        /// Dict. IsAllowed reads only the masks, and GetAllowedPeriods reads only the arrays. A
        /// metric missing from either table makes those methods throw KeyNotFoundException.
        /// </summary>
        readonly static CounterPeriodsMask GuestCounterPeriodsMask = Context.Counter.CounterPeriodExtensions.GuestCounterPeriodsMask;

        /// <summary>
        /// Разрешённые периоды для метрики GuestPayFromWallet.
        /// </summary>
        readonly static CounterPeriod[] PayFromWalletPeriods = Context.Counter.CounterPeriodExtensions.UserWalletCounterPeriods;

        /// <summary>
        /// Разрешённые пермоды для метрики GuestPayFromWallet в виде маски.
        /// </summary>
        readonly static CounterPeriodsMask PayFromWalletPeriodsMask = Context.Counter.CounterPeriodExtensions.UserWalletCounterPeriodsMask;

        /// <summary>
        /// Разрешённые периоды для метрик.
        /// </summary>
        static readonly IReadOnlyDictionary<CounterMetric, CounterPeriod[]> Dict =
            new Dictionary<CounterMetric, CounterPeriod[]>
            {
                {CounterMetric.RefillWalletCount,    new[] {CounterPeriod.Day}              },
                {CounterMetric.OrdersCount,    GuestCounterPeriods                     },
                {CounterMetric.OrdersSum,      GuestCounterPeriods                     },
                {CounterMetric.PayFromWallet,  PayFromWalletPeriods                    },
            };

        /// <summary>
        /// Разрешённые периоды для метрик в виде маски.
        /// </summary>
        static readonly IReadOnlyDictionary<CounterMetric, CounterPeriodsMask> DictMasks =
            new Dictionary<CounterMetric, CounterPeriodsMask>
            {
                {CounterMetric.RefillWalletCount,    CounterPeriod.Day.ToCounterPeriodsMask()},
                {CounterMetric.OrdersCount,    GuestCounterPeriodsMask                 },
                {CounterMetric.OrdersSum,      GuestCounterPeriodsMask                 },
                {CounterMetric.PayFromWallet,  PayFromWalletPeriodsMask                },
            };

        #endregion Static fields
    }
}
