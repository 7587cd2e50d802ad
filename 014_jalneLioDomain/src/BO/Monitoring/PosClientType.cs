/*
 * Byte-backed POS client kind; Undefined is zero and the default.
 */
namespace jalneLio.Domain.BO.Monitoring
{
	public enum PosClientType : byte
	{
		Undefined = 0,

		BraratroFront = 1,

		BraratroOffice = 2,

		BraratroFarCardsModule = 3
	}
}
