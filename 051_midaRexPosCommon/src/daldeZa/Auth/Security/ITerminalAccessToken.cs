namespace daldeZa.Auth.Security
{
    /// <summary>
    /// An access token issued to a POS terminal.
    /// </summary>
    public interface ITerminalAccessToken : IAccessToken
    {
        string TerminalId { get; }
    }
}
