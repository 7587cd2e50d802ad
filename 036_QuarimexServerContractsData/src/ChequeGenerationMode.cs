namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// When the till prints the loyalty cheque.
    /// </summary>
    public enum ChequeGenerationMode
    {
        None = 0,
        OnGuestRequest,
        OnTableClosing,
        Automatic
    }
}
