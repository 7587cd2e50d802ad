namespace Quarimex.Server.Contracts
{
    /// <summary>
    /// Outcome of a call to the main server, as the POS reads it from ServerToPOSResponse.Status.
    /// </summary>
    public enum ResponseStatus
    {
        Ok = 0,
        Error = 1,
        Maintenance = 2
    }
}
