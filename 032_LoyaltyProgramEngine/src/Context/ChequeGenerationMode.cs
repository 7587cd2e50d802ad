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
        DeliveryBill,

        /// <summary>
        /// Without a guest: the cheque previews of templates.
        /// </summary>
        Anonymous,

        /// <summary>
        /// Fiscal cheque without a guest.
        /// </summary>
        FiscalAnonymous
    }
}
