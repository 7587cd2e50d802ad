/*
 * Pairs a coupon number with its series id; both stay settable after construction.
 */
namespace LoyaltyProgramEngine.Context
{
	using System;

	public class Coupon
	{
		public Coupon(string number, Guid seriesId)
		{
			this.Number = number;
			this.SeriesId = seriesId;
		}

		public string Number
		{
			get; set;
		}

		public Guid SeriesId
		{
			get; set;
		}
	}
}
