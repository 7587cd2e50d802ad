namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>
    /// The kind of POS client; members as in Quarimex.Pos.Domain.BO.PosClientType, which converters map by name.
    /// </summary>
    public enum PosClientType : byte
    {
        Undefined = 0,
        BraratroFront = 1,
        BraratroOffice = 2,
        BraratroFarCardsModule = 3
    }
}
