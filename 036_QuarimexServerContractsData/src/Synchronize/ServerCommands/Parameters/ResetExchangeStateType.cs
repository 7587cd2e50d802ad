using System;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
    /// <summary>
    /// Which exchange state a ResetExchangeState command resets; values as in
    /// jalneLio.Service.Contracts.Data.AdminActions.ResetExchangeStateType.
    /// </summary>
    [Flags]
    public enum ResetExchangeStateType
    {
        None = 0,
        ExportedState = 1,
        ImportedState = 2,
        TransactionsState = 4
    }
}
