namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Stored as byte. The numeric values identify client kinds and must not be renumbered.
    /// </summary>
    public enum PosClientType : byte
	{
	    /// <summary>
	    /// Неопределенный тип клиента
	    /// </summary>
	    Undefined = 0,
	    /// <summary>
	    /// braratroFront
	    /// </summary>
	    BraratroFront = 1,
	    /// <summary>
	    /// braratroOffice
	    /// </summary>
	    BraratroOffice = 2,
	    /// <summary>
	    /// Cards module
	    /// </summary>
	    BraratroFarCardsModule = 3,
	}
}
