namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    /// <summary>
    /// Kind of entity in a batch of the uniform synchronization.
    /// </summary>
    public enum BatchedEntityType
    {
        Guest,
        MagnetCard,
        GuestToPosLink,
        GuestLink,
        Order,
        PosClientInfo,
        UserWallet,
        WalletsBalance,
        WalletsBalanceNew,

        // Kinds the POS synchronization names among the older entity types.
        Transaction,
        Folder,
        Satellite
    }
}
