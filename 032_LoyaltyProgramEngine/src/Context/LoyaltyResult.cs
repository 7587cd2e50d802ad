/*
 * Collects the outcome of a loyalty calculation: bonus value, applied discount campaigns, balance
 * operations, internal operations and activated coupons. Only members marked DataMember take part
 * in data-contract serialization, so Payments, Operations, ActivatedCoupons and LoyaltyTrace stay
 * in process.
 */
using jalneLio.Common.Enums;
using Iesi.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.WalletOperations;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine
{
	[DataContract]
	public sealed class LoyaltyResult
	{
		public LoyaltyResult()
		{
			DiscountMarketingCampaigns = new List<DiscountMarketingCampaign>();
			BalanceOperations = new List<IBalanceOperationInfo>();
			Operations = new List<BaseOperation>();
		}

		[DataMember] public decimal BonusValue { get; set; }

		[DataMember] 
		public string PrintableCommentXml { get; set; }

		[DataMember] public bool DiscountsDisabled { get; set; }

		[DataMember] public List<DiscountMarketingCampaign> DiscountMarketingCampaigns { get; private set; }

		/// <summary>
		/// special for back-office preview
		/// </summary>
		[JsonIgnore] public decimal FreeProductsSum { get; set; }

		[DataMember] public List<IBalanceOperationInfo> BalanceOperations { get; private set; }

		/// <summary>
		/// Recomputed on each enumeration by filtering BalanceOperations, so it always reflects the
		/// list's current contents.
		/// </summary>
		public IEnumerable<IPaymentFromBalanceInfo> Payments => BalanceOperations.OfType<IPaymentFromBalanceInfo>();

		public List<BaseOperation> Operations { get; }

		/// <summary>
		/// LinkedHashSet keeps coupons in the order they were added and ignores a coupon added
		/// twice.
		/// </summary>
		public ISet<Coupon> ActivatedCoupons { get; } = new LinkedHashSet<Coupon>();

		/// <summary>
		/// только для трейса, не возвращаем в официант, чтобы не отсылать траффик лишний при бонусах
		/// </summary>
		public string LoyaltyTrace { get; set; }
	}
}
