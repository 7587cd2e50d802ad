/*
 * Supplies PosSettings through a plain getter and a Try-prefixed variant.
 */
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain
{
    public interface IPosSettingsProvider
    {
        PosSettings GetPosSettings();

        PosSettings TryGetPosSettings();
    }
}
