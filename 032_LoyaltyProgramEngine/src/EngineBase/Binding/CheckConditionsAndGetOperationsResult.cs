namespace LoyaltyProgramEngine.EngineBase.Binding
{
	using LoyaltyProgramEngine.Context.Action;
	using LoyaltyProgramEngine.Context.Condition;
	using LoyaltyProgramEngine.Context;
	using LoyaltyProgramEngine.Operations;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Представляет результат проверки условий и получения операций.
	/// </summary>
	/// <typeparam name="TAction">Тип действий.</typeparam>
	/// <typeparam name="TCondition">Тип условий.</typeparam>
	public sealed class CheckConditionsAndGetOperationsResult<TAction, TCondition> where TAction : IAction where TCondition : ICondition
	{
		/// <summary>
		/// Only operations is checked for null. A null checkBindingsResult is kept and makes
		/// AcceptedCoupons throw.
		/// </summary>
		public CheckConditionsAndGetOperationsResult(CheckBindingsResult<TAction, TCondition> checkBindingsResult, IEnumerable<BaseOperation> operations, string chequeComment)
		{
			this.CheckBindingsResult = checkBindingsResult;
			this.Operations = operations ?? throw new ArgumentNullException(nameof(operations));
			this.ChequeComment = chequeComment;
		}

		/// <summary>
		/// Результат проверки условий.
		/// </summary>
		public CheckBindingsResult<TAction, TCondition> CheckBindingsResult
		{
			get;
		}

		/// <summary>
		/// Операции.
		/// </summary>
		public IEnumerable<BaseOperation> Operations
		{
			get;
		}

		/// <summary>
		/// Комментарий к чеку.
		/// </summary>
		public string ChequeComment
		{
			get;
		}

		/// <summary>
		/// Подходящие по критериям купоны примененных акций.
		/// </summary>
		public List<Coupon> AcceptedCoupons
		{
			get
			{
				// Builds a new list on every read, from satisfied bindings only. Coupons are not
				// merged across bindings, so a coupon object accepted by two bindings appears
				// twice.
				return this.CheckBindingsResult.SatisfiedBindings.SelectMany(x => x.Value.AcceptedCoupons).ToList();
			}
		}
	}
}
