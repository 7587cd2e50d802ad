namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Kind of a delivery, as templates see it.
    /// </summary>
    public enum DeliveryType
    {
        Delivery,
        SelfPickup
    }
}
