namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Type of an order sent to the service. No caller names a member, so none is declared; an
    /// absent value keeps the default.
    /// </summary>
    public enum JalneLioOrderType
    {
    }
}
