/*
 * Import-only exchange progress for certificates; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public class CertificatesExchangeState : ExchangeState
	{
		public CertificatesExchangeState()
		{
		}
	}
}
