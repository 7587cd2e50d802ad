/*
 * Certificate lifecycle states that Certificate's IsActivated, IsInactive and IsBlocked compare
 * against.
 */
namespace Quarimex.Pos.Domain.BO.Certificate
{
    public enum CertificateStatus
    {
        Inactive,
        Activated,
        Blocked
    }
}
