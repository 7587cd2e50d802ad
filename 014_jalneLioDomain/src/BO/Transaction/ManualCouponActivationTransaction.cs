/*
 * Records a coupon activated by hand outside any order, optionally naming the DaldeZa login entry
 * that did it.
 */
#nullable enable
using System;
using System.ComponentModel.DataAnnotations.Schema;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Coupon;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.JalneLioOperations;

namespace jalneLio.Domain.BO.Transaction
{
	public class ManualCouponActivationTransaction : Transaction
	{
		/// <summary>
		/// Required by NH
		/// </summary>
		protected ManualCouponActivationTransaction()
			: base() { }

		public ManualCouponActivationTransaction(CouponV2 coupon, Company company, DaldeZaLoginEntry? daldeZaLoginEntry, DateTimeOffset? createdOn = null)
			: base(company, createdOn)
		{
			// Coupon and company must match by id, otherwise construction fails before any field
			// is set.
			if (company.Id != coupon.CompanyId)
			{
				throw new ArgumentException($"Coupon's companyId {coupon.CompanyId} differs from provided company's Id {company.Id}.");
			}

			CouponId = coupon.Id;
			DaldeZaLoginEntry = daldeZaLoginEntry;
		}

		public virtual Guid CouponId { get; set; }

		public virtual DaldeZaLoginEntry? DaldeZaLoginEntry { get; set; }

		/// <summary>
		/// Null when no login entry was given.
		/// </summary>
		public virtual Guid? DaldeZaLoginEntryId => DaldeZaLoginEntry?.Id;

		public override TransactionType TransactionType => TransactionType.ManualCouponActivation;
	}
}
