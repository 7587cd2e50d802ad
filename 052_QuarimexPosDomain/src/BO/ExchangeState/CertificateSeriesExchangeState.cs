/*
 * Import-only exchange progress for certificate series; it adds no members.
 */
namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public class CertificateSeriesExchangeState : ExchangeState
	{
		public CertificateSeriesExchangeState()
		{
		}
	}
}
