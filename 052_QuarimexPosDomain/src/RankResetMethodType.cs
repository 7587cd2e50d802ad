/*
 * Stored values 0 and 1 choose a rank reset to the first rank or to the previous rank.
 */
namespace Quarimex.Pos.Domain
{
	public enum RankResetMethodType
	{
		ToFirst = 0,
		ToPrevious = 1
	}
}
