namespace LoyaltyProgramEngine.EngineBase.Binding
{
	using LoyaltyProgramEngine.Context.Action;
	using LoyaltyProgramEngine.Context.Condition;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Результат проверки привязки действий условий.
	/// </summary>
	/// <typeparam name="TAction">Тип действий.</typeparam>
	/// <typeparam name="TCondition">Тип условий.</typeparam>
	public class CheckBindingsResult<TAction, TCondition> where TAction : IAction where TCondition : ICondition
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса, хранящего результат проверки привязки действий условий.
		/// </summary>
		public CheckBindingsResult()
		{
			// Both dictionaries start empty and are keyed by binding Id. The properties cannot be
			// replaced, only filled. Each Guid holds at most one entry per dictionary, and Add
			// with a repeated Id throws.
			this.SatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>>();
			this.NotSatisfiedBindings = new Dictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>>();
		}

		/// <summary>
		/// Удовлетворенные привязки
		/// </summary>
		public IDictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>> SatisfiedBindings
		{
			get;
		}
		/// <summary>
		/// Не удовлетворенные привязки
		/// </summary>
		public IDictionary<Guid, CheckedActionConditionsBinding<TAction, TCondition>> NotSatisfiedBindings
		{
			get;
		}
	}
}
