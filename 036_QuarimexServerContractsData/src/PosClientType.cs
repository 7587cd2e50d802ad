namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Kind of POS client; the same names and values as the POS domain enum, which the converters
    /// map by name and value.
    /// </summary>
    public enum PosClientType : byte
    {
        Undefined = 0,
        BraratroFront = 1,
        BraratroOffice = 2,
        BraratroFarCardsModule = 3
    }
}
