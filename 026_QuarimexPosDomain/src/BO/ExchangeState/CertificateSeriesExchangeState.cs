/*
 * Progress record for importing certificate series; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CertificateSeriesExchangeState : ExchangeState
    {
    }
}
