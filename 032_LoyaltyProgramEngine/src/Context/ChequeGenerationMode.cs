namespace LoyaltyProgramEngine.Context
{
    public enum ChequeGenerationMode
    {
        /// <summary>
        /// None is 0, so an unset mode reads as None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Предварительный
        /// </summary>
        Bill,

        /// <summary>
        /// Кассовый
        /// </summary>
        CashRegister,

        /// <summary>
        /// Для выноса
        /// </summary>
        DeliveryBill
    }
}
