/*
 * Whether a rank reset goes to the first rank or the previous one.
 */
namespace Quarimex.Pos.Domain
{
    public enum RankResetMethodType
    {
        ToFirst,
        ToPrevious
    }
}
