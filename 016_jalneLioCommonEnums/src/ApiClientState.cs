namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Allowed is 0, so an unset value means allowed.
    /// </summary>
    public enum ApiClientState
    {
        Allowed = 0,
        Banned = 1,

        // Names used by jalneLio.Domain.
        Unblocked = Allowed
    }
}
