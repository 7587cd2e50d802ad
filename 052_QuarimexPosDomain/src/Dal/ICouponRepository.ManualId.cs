/*
 * Coupon storage keyed by manually assigned string ids, with number generation from prefix and
 * length.
 */
using Quarimex.Pos.Domain.BO.Coupon;
using jalneLio.Common.Domain.DAL;

namespace Quarimex.Pos.Domain.Dal
{
	public interface ICouponRepository : IManualIdAssignedRepository<string, Coupon>
	{
		string GenerateCouponNumber(string seriesPrefix, int totalNumberLength);
	}
}
