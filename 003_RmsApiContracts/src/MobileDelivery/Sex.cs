namespace RmsApi.Contracts.MobileDelivery
{
    /// <summary>
    /// Sex of a mobile delivery customer; values as in RmsApi.Contracts.DeliveryOrder.Sex.
    /// </summary>
    public enum Sex
    {
        NotSpecified = 0,
        Male = 1,
        Female = 2
    }
}
