/*
 * Byte-backed monetary group, numbered from High at 0 to Low at 2.
 */
namespace jalneLio.Domain.BO.Report
{
	public enum MonetaryGroup : byte
	{
		High = 0,

		Middle = 1,

		Low = 2
	}
}
