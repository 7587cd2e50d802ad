namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Chooses who calculates the discount.
    /// </summary>
    public enum DiscountsMode
    {
        /// <summary>
        /// Сервер коммуникации выполняет расчет скидки по заданным правилам.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Сервер коммуникации принимает скидку от ККМ.
        /// </summary>
        FixDiscounts = 1
    }
}
