namespace Quarimex.Pos.Domain.BO.Counter
{
    /// <summary>
    /// Values are implicit; new metrics go at the end to keep stored numbers stable.
    /// </summary>
    public enum CounterMetric
    {
        RefillWalletCount,

        OrdersSum,

        OrdersCount,

        /// <summary>
        /// Сколько (в валюте) было снято/списно средств с кошелька.
        /// </summary>
        /// <remarks>
        /// Т.е. с кошелька мы сняли/списали 123р - значит надо инкрементировать счетчик
        /// типа кошелька на 123р.
        /// </remarks>
        PayFromWallet
    }
}
