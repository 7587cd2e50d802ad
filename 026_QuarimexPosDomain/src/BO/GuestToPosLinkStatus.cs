/*
 * Link confirmation states, each followed by its Reported variant one value higher.
 */
namespace Quarimex.Pos.Domain.BO
{
    public enum GuestToPosLinkStatus
    {
        Unconfirmed = 0,
        ReportedUnconfirmed = 1,
        Confirmed = 2,
        ReportedConfirmed = 3
    }
}
