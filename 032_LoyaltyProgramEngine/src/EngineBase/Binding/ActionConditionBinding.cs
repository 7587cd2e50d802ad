namespace LoyaltyProgramEngine.EngineBase.Binding
{
	using LoyaltyProgramEngine.Context.Action;
	using LoyaltyProgramEngine.Context.Condition;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Объект, хранящий привязку действий к условиям.
	/// </summary>
	/// <typeparam name="TAction">Тип действия.</typeparam>
	/// <typeparam name="TCondition">Тип условия.</typeparam>
	public class ActionConditionBinding<TAction, TCondition>
		where TAction : IAction
		where TCondition : ICondition
	{
		/// <summary>
		/// Идентификатор привязки.
		/// </summary>
		public Guid Id
		{
			get;
			set;
		}

		/// <summary>
		/// Список действий.
		/// </summary>
		public IList<TAction> Actions
		{
			get;
			set;
		}

		/// <summary>
		/// Список условий.
		/// </summary>
		public IList<TCondition> Conditions
		{
			get;
			set;
		}

		/// <summary>
		/// Наибольший приоритет среди привязанных условий.
		/// </summary>
		public int MaxConditionsPriority
		{
			get;
		}

		/// <summary>
		/// Остановить дальнейшее выполнение акций.
		/// </summary>
		public bool StopFurtherExecution
		{
			get;
			set;
		}

		/// <summary>
		/// Информация о маркетинговой кампании.
		/// </summary>
		public MarketingCampaignInfo CampaignInfo
		{
			get;
			set;
		}

		/// <summary>
		/// Приоритет маркетинговой кампании.
		/// </summary>
		public int Priority
		{
			get;
			set;
		}

		/// <summary>
		/// Создает экземпляр класса <see cref="ActionConditionBinding{TAction,TCondition}"/>.
		/// </summary>
		public ActionConditionBinding(Guid id,
			IList<TAction> actions,
			IList<TCondition> conditions,
			bool stopFurtherExecution,
			MarketingCampaignInfo campaignInfo,
			int priority)
		{
			this.CampaignInfo = campaignInfo;
			this.Id = id;
			this.Actions = actions;
			this.Conditions = conditions;
			// Computed once here from the conditions passed in, so replacing Conditions later
			// leaves it unchanged. An empty list gives 0, and a null list throws
			// NullReferenceException.
			this.MaxConditionsPriority = conditions.Count > 0 ? conditions.Max(c => c.Priority) : 0;
			this.StopFurtherExecution = stopFurtherExecution;
			this.Priority = priority;
		}

		/// <summary>
		/// Bindings are equal by Id alone; actions, conditions and priorities are ignored.
		/// </summary>
		protected bool Equals(ActionConditionBinding<TAction, TCondition> other)
		{
			return this.Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if(obj is null)
			{
				return false;
			}

			if(ReferenceEquals(this, obj))
			{
				return true;
			}

			// The exact type must match, so a derived binding never equals a base binding with the
			// same Id.
			if(obj.GetType() != this.GetType())
			{
				return false;
			}

			return this.Equals((ActionConditionBinding<TAction, TCondition>)obj);
		}

		public override int GetHashCode()
		{
			// Id has a setter, so change it only while the binding is outside hashed sets and
			// dictionary keys.
			return this.Id.GetHashCode();
		}
	}
}
