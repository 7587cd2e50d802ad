namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    /// <summary>
    /// What the POS made of a RabbitMQ credential set that main sent it.
    /// </summary>
    public enum RabbitMqCredentialReportState
    {
        Active = 0,
        Rejected = 1
    }
}
