namespace LoyaltyProgramEngine.Razor.Models
{
    /// <summary>
    /// Which document the cheque text goes to, as templates see it.
    /// </summary>
    public enum ChequeGenerationMode
    {
        Bill,
        CashRegister,
        DeliveryBill
    }
}
