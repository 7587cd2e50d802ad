namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Kind of an external guest id. No caller names a member, so none is declared.
    /// </summary>
    public enum JalneLioExternalIdType
    {
    }
}
