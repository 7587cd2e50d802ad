namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Sex of a delivery customer; values as in jalneLio.Service.Contracts.Common.Data.Sex.
    /// </summary>
    public enum Sex
    {
        NotSpecified = 0,
        Male = 1,
        Female = 2
    }
}
