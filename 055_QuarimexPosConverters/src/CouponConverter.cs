namespace Quarimex.Pos.Converters
{
	using Pos.Contracts.Data;

    /// <summary>
    /// Coupon converter.
    /// </summary>
    public static class CouponConverter
    {
        /// <summary>
        /// Converts the specified coupon to DTO.
        /// </summary>
        /// <param name="coupon">The coupon.</param>
        /// <returns>Returns DTO of the specified coupon.</returns>
        public static Coupon ToDto(this Pos.Domain.BO.Coupon.Coupon coupon)
        {
            // A null coupon gives a null DTO instead of throwing, unlike the request converters.
            if (coupon == null)
            {
                return null;
            }

            // Series is dereferenced for both its id and its name, so a coupon reaching this point
            // must have a series.
            return new Coupon
            {
                Id = coupon.Id,
                SeriesId = coupon.Series.Id,
                SeriesName = coupon.Series.Name,
                Number = coupon.Number,
                Reusable = coupon.Reusable,
                WhenActivated = coupon.WhenActivated
            };
        }
    }
}
