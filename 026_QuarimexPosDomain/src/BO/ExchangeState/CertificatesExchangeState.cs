/*
 * Progress record for importing certificates; adds nothing to ExchangeState.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CertificatesExchangeState : ExchangeState
    {
    }
}
