namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    /// <summary>
    /// Command main gives a POS; it travels by name.
    /// </summary>
    public enum ServerCommandType
    {
        /// <summary>
        /// Renaming a member changes what is sent. Adding or reordering members changes nothing on
        /// the wire.
        /// </summary>
        EchoCommand,
        ForceSync,
        UpdateVersion,
        UploadLog,
        UploadLogs,
        UploadDatabase,
        UseSettingsFromMain,
        ChangePosId,
        RecreatePosId,
        DisableSync,
        DisableSynchronization,
        RecreateDeletedOrders,
        RequestDatabaseRecreation,
        RecreateDatabase,
        ResetExchangeState,
        ResetLogicalTime,
        SetDirectReply,
        ApplyRmqCredentials,
        SwitchToServiceMode
    }
}
