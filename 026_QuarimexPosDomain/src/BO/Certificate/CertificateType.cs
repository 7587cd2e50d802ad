/*
 * Says whether a certificate may be spent once or several times.
 */
namespace Quarimex.Pos.Domain.BO.Certificate
{
    public enum CertificateType
    {
        SingleUse,
        MultipleUse
    }
}
