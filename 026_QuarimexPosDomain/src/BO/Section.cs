/*
 * Sections numbered implicitly from Order as 0 to WelcomeBonus as 2.
 */
namespace Quarimex.Pos.Domain.BO
{
    public enum Section
    {
        Order,
        Overdraft,
        WelcomeBonus
    }
}
