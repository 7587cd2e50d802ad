/*
 * Certificate storage keyed by manually assigned string ids, with number generation from a series
 * prefix and length.
 */
using Quarimex.Pos.Domain.BO.Certificate;
using jalneLio.Common.Domain.DAL;

namespace Quarimex.Pos.Domain.Dal
{
	public interface ICertificateRepository : IManualIdAssignedRepository<string, Certificate>
	{
		string GenerateCertificateNumber(string seriesPrefix, int totalNumberLength);
	}
}
