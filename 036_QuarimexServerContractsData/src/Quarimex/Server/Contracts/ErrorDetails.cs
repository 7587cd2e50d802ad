namespace Quarimex.Server.Contracts
{
    /// <summary>
    /// What went wrong when a response carries ResponseStatus.Error; None on success.
    /// </summary>
    public enum ErrorDetails
    {
        None = 0,
        GeneralError = 1,
        NginxBadGw = 2
    }
}
