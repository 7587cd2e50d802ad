namespace Quarimex.Server.Contracts
{
    /// <summary>
    /// The main-server method a PosToServerRequest envelope is for.
    /// </summary>
    public enum MethodType
    {
        GetUpdates,
        GetUpdatesSingleGuest,
        GetCommands,
        SynchronizeRaw,
        GetSingleGuestRaw,
        SynchronizeServerCommandsRaw,
        SynchronizeUniform,
        SynchronizeSingleGuest,
        SynchronizeServerCommands
    }
}
