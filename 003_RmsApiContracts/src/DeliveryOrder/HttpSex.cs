namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Sex of a customer sent over the HTTP API (HttpCustomer); values as in Sex.
    /// </summary>
    public enum HttpSex
    {
        NotSpecified = 0,
        Male = 1,
        Female = 2
    }
}
