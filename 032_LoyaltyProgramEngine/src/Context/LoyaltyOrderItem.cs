namespace LoyaltyProgramEngine.Context
{
	using System;

	/// <summary>
	///		Позиция заказа с данными о накоплениях/списаниях по ней.
	/// </summary>
	public class LoyaltyOrderItem
	{
		/// <summary>Признак того, что позиция заказа должна быть включена в различные операции по начислению/списанию баллов</summary>
		public bool IsTimeFilterSatisfy { get; set; } = true;

		public LoyaltyOrderItem(OrderItem source, Guid parentId, DateTimeOffset? printTime, decimal amount, decimal sumAfterDiscount, decimal sumForPayment, decimal sumPaidByBonuses, decimal sumPayedByMoneyWallet)
		{
			// Each loyalty item holds at most one unit, and larger amounts throw. Zero and
			// negative amounts pass this check.
			if(amount > 1)
				throw new ArgumentOutOfRangeException(nameof(amount), amount, "Amount is greater than 1.");

			// Each instance gets a fresh Id and equality uses only Id, so two items built from the
			// same order item are never equal.
			Id = Guid.NewGuid();
			ParentId = parentId;
			PrintTime = printTime;
			Amount = amount;
			SourceItem = source;
			// All three discount sums start at the same value and differ only through later
			// setters.
			SumForDiscounts = SumAfterAppliedDiscounts = sumAfterDiscount;
			SumAfterRmsDiscounts = sumAfterDiscount;
			SumForPayment = sumForPayment;
			SumPayedByBonuses = sumPaidByBonuses;
			SumPayedByMoneyWallet = sumPayedByMoneyWallet;
			UnitsPrice = Convert.ToInt32(amount);
			IsSplitBill = source.IsSplitBill;
			ClaimedByActionsIds = source.ActionsThatZeroedSumForPayment;
		}

		/// Глубоко копирует экземпляр класса.
		private LoyaltyOrderItem(LoyaltyOrderItem loyaltyOrderItem)
		{
			// The copy keeps the original Id, so it equals the source and hashes the same.
			this.Id = loyaltyOrderItem.Id;
			this.ParentId = loyaltyOrderItem.ParentId;
			this.PrintTime = loyaltyOrderItem.PrintTime;
			this.Amount = loyaltyOrderItem.Amount;
			this.SourceItem = loyaltyOrderItem.SourceItem;
			this.SumAfterRmsDiscounts = loyaltyOrderItem.SumAfterRmsDiscounts;
			this.SumForDiscounts = loyaltyOrderItem.SumForDiscounts;
			this.SumAfterAppliedDiscounts = loyaltyOrderItem.SumAfterAppliedDiscounts;
			this.SumForPayment = loyaltyOrderItem.SumForPayment;
			this.SumPayedByBonuses = loyaltyOrderItem.SumPayedByBonuses;
			this.UnitsPrice = loyaltyOrderItem.UnitsPrice;
			this.SumPayedByMoneyWallet = loyaltyOrderItem.SumPayedByMoneyWallet;
			this.IsSplitBill = loyaltyOrderItem.IsSplitBill;
			this.Claimed = loyaltyOrderItem.Claimed;
			this.ClaimedByActionsIds = (Guid[])loyaltyOrderItem.ClaimedByActionsIds?.Clone();
			this.ExcludedFromOperations = loyaltyOrderItem.ExcludedFromOperations;
			this.IsTimeFilterSatisfy = loyaltyOrderItem.IsTimeFilterSatisfy;
		}

		/// <summary>
		/// Идентификатор позиции состава счета.
		/// </summary>
		public Guid Id
		{
			get;
		}

		/// <summary>
		///		Исходная позиция заказа.
		/// </summary>
		public OrderItem SourceItem
		{
			get;
		}

		/// <summary>
		/// Признак того, что данная позиция состава счета была учтена в условии, и бонусы за неё уже списаны/начислены
		/// </summary>
		public bool Claimed
		{
			get;
			set;
		}

		/// <summary>
		/// Идентификаторы маркетинговых кампаний, которые обнулили <see cref="SumForPayment"/>
		/// </summary>
		public Guid[] ClaimedByActionsIds
		{
			get;
			set;
		}

		/// <summary>
		/// Признак того, что позиция состава счета была исключена из всех операций
		/// </summary>
		public bool ExcludedFromOperations
		{
			get;
			set;
		}

		/// <summary>
		///		Время печати (создания) позиции заказа.
		/// </summary>
		public DateTimeOffset? PrintTime
		{
			get;
			set;
		}

		/// <summary>
		///		Сумма позиции заказа без учета скидок к оплате.
		/// </summary>
		public decimal SumAfterRmsDiscounts
		{
			get;
			set;
		}

		/// <summary>
		///		Сумма позиции заказа за минусом скидок для начисления/списания.
		/// </summary>
		public decimal SumForDiscounts
		{
			get;
			set;
		}

		/// <summary>
		/// Сумма текущей позиции заказа после примененных скидок.
		/// </summary>
		public decimal SumAfterAppliedDiscounts
		{
			get;
			set;
		}

		/// <summary>
		///		Сумма текущей позиции заказа за минусом суммы, оплаченной бонусами.
		/// </summary>
		public decimal SumForPayment
		{
			get;
			set;
		}

		/// <summary>
		///		Сумма, оплаченная бонусами.
		/// </summary>
		public decimal SumPayedByBonuses
		{
			get;
			set;
		}
		
		/// <summary>
		///		Сумма, оплаченная с кошелька.
		/// </summary>
		public decimal SumPayedByMoneyWallet
		{
			get;
			set;
		}

		/// <summary>
		///		Кол-во позиции заказа.
		/// </summary>
		public decimal Amount
		{
			get;
		}

		/// <summary>
		/// Цена товара с учетом базовой скидки (равна UnitsPrice * WeightMultiplier).
		/// </summary>
		public int UnitsPrice
		{
			get;
			set;
		}

		/// <summary>
		/// Признак того, что SumForPayment вычислена с использованием складничения
		/// </summary>
		public bool IsSplitBill
		{
			get;
		}

		/// <summary>
		///		Идентификатор позиции заказа в RMS.
		/// </summary>
		public Guid SourceItemId => SourceItem.Id;

		/// <summary>
		///		Тип позиции заказа.
		/// </summary>
		public OrderItem.OrderItemType Type => SourceItem.Type;

		/// <summary>
		///		Идентификатор родительской позиции в цепочке популярности.
		/// </summary>
		/// <remarks>
		///		Возможно, идентификатор не принадлежит заказу.
		/// </remarks>
		public Guid ParentId
		{
			get;
		}

		/// <summary>
		///		Состав комбо-позиции.
		/// </summary>
		public OrderItem.ComboItemInformation ComboInformation => SourceItem.ComboInformation;

		/// <summary>
		///		Комментарий к позиции
		/// </summary>
		public string Comment => this.SourceItem.Comment;

		/// <summary>
		/// Глубоко копирует экземпляр класса.
		/// </summary>
		public LoyaltyOrderItem GetCopy()
		{
			return new LoyaltyOrderItem(this);
		}

		#region Equality members

		protected bool Equals(LoyaltyOrderItem other)
		{
			return this.Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type must match, so a derived item never equals a base item with the same
			// Id.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((LoyaltyOrderItem)obj);
		}

		public override int GetHashCode()
		{
			return this.Id.GetHashCode();
		}

		public override string ToString()
		{
			// Layout: sum for discounts/sum for payment/amount | product name(code) | source sum
			// after discount/source amount].
			return string.Format("aftDisc {0}/toClaim {1}/{2} | {3}({4}) | {5}/{6}]",
				this.SumForDiscounts, this.SumForPayment, this.Amount, this.SourceItem.ProductName, this.SourceItem.ProductCode,
				this.SourceItem.SumAfterDiscount, this.SourceItem.Amount);
		}

		#endregion
	}
}
