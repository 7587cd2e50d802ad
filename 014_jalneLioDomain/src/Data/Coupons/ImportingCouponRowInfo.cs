/*
 * Carries one row of a coupon import, either parsed values in ImportCouponInfo or an error row.
 * The constructor fills only the parsed fields. ExistingSeries and ExistingCoupon stay null until
 * other code assigns them through their setters, and IsExisting reports on that assignment.
 */
using System;

using jalneLio.Domain.BO.Coupon;

using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Coupons {

	public class ImportCouponInfo {
		public string Series {get; set;}
		public CouponSeries ExistingSeries {get; set;}
		[CanBeNull] public string Number { get; set; }
		[CanBeNull] public CouponV2 ExistingCoupon { get; set; }
		public bool Activated { get; set; }
		
		[CanBeNull]
		public DateTime? ActivationDate { get; set; }
		
		[CanBeNull]
		public bool? MultiUse { get; set; }

		[CanBeNull]
		public bool? Deleted { get; set; }
		
		public ImportCouponInfo(
			[CanBeNull] string series,
			[CanBeNull] string number,
			[CanBeNull] bool? activated,
			[CanBeNull] DateTime? activationDate,
			[CanBeNull] bool? multiUse,
			[CanBeNull] bool? deleted) {

			this.Series = series;
			this.Number = number;
			// A null activated becomes false. MultiUse and Deleted keep their nullability, so "not
			// given" stays distinct from false.
			this.Activated = activated.GetValueOrDefault();
			this.ActivationDate = activationDate;
			this.MultiUse = multiUse;
			this.Deleted = deleted;
		}
	}
	
	public class ImportingCouponRowInfo: ImportedRowInfo {
		public ImportCouponInfo ImportInfo { get; }

		/// <summary>
		/// True only after ExistingCoupon has been assigned. The null-conditional also returns
		/// false for error rows, whose ImportInfo is null.
		/// </summary>
		public bool IsExisting => this.ImportInfo?.ExistingCoupon != null;
		
		public ImportingCouponRowInfo(long rowNumber, [CanBeNull] string series, [CanBeNull] string couponNumber,
			[CanBeNull] bool? activated, 
			[CanBeNull] DateTime? activationDate, 
			[CanBeNull] bool? multiUse,
			[CanBeNull] bool? deleted) {

			this.RowNumber = rowNumber;
			this.ImportInfo = new ImportCouponInfo(series, couponNumber, activated, activationDate, multiUse, deleted);
		}

		/// <summary>
		/// Error rows leave ImportInfo null, so IsExisting is false for them.
		/// </summary>
		public ImportingCouponRowInfo(string errorMessage, string sourceRow, long rowNumber)
			: base(errorMessage, sourceRow, rowNumber) {
		}
	}
}
