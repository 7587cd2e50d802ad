/*
 * Workflow error codes, each tagged with a description and the HTTP status to report, inside a
 * container attribute that names the error type "Workflow".
 */
using System;
using System.Net;
using jalneLio.Common.Enums.Attributes;

namespace jalneLio.Common.Enums
{
	[ErrorCodesContainer("Workflow")]
	[Obsolete("Use jalneLio.Common.Exceptions.ErrorCodes instead")]
	public enum LoyaltyError
	{
		#region Workflow

		/// <summary>
		/// UnknownError is the only code mapped to InternalServerError; the others take the
		/// attribute's default, BadRequest.
		/// </summary>
		[ErrorCodeDescription("Unknown workflow error", HttpStatusCode.InternalServerError)]
		UnknownError = 0,

		[ErrorCodeDescription("Only one coupon is supported")]
		MultipleCoupons = 1,

		[ErrorCodeDescription("Coupon is not found by number")]
		WrongCouponNumber = 2,

		[ErrorCodeDescription("Coupon is already activated")]
		CouponActivated = 3,

		[ErrorCodeDescription("Invalid marketing campaign action id")]
		WrongCampaignActionId = 4,

		[ErrorCodeDescription("Invalid guest phone")]
		InvalidPhone = 5,

		[ErrorCodeDescription("Coupon is already deleted")]
		CouponDeleted = 6,
		#endregion
	}
}
