namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Тип клиентской программы.
    /// </summary>
    public enum PosClientType : byte
    {
        /// <summary>
        /// Zero means the client type is not set.
        /// </summary>
        Undefined = 0,
        BraratroFront = 1,
        BraratroOffice = 2,
        BraratroFarCardsModule = 3
    }
}
