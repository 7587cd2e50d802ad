/*
 * Bundles one marketing campaign's actions with its per-condition check results and, at
 * construction, folds those results into derived facts. These are whether every condition passed,
 * the single happy-hour result's satisfied order items, the ids of manual conditions, and the
 * coupons accepted by satisfied coupon checks. GetByCheckResults does that fold once, from the
 * constructor. When a category is absent, shared read-only empty sets or an empty array stand in
 * rather than null. AppendToStringBuilder and GetCheckResultsDescription render the same results
 * as text.
 */
using jalneLio.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using Brarovo.Framework.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace LoyaltyProgramEngine.EngineBase.Binding
{
	/// <summary>
	/// Объект, содержащий привязку действий к условиям с результатами проверки каждого из условий.
	/// </summary>
	/// <typeparam name="TAction">Тип действия.</typeparam>
	/// <typeparam name="TCondition">Тип условия.</typeparam>
	[DebuggerDisplay("Campaign {CampaignInfo.Name}, {Actions.Count}")]
	public class CheckedActionConditionsBinding<TAction, TCondition> : ICheckedActionConditionsBinding, ICampaignActions<TAction>, IAppendableToStringBuilder where TAction : IAction where TCondition : ICondition
	{
		/// <summary>
		/// Создает экземпляр класса <see cref="CheckedActionConditionsBinding{TAction,TCondition}"/>.
		/// </summary>
		public CheckedActionConditionsBinding(
			Guid id,
			MarketingCampaignInfo campaignInfo,
			IEnumerable<TAction> actions,
			int multiplier,
			Dictionary<TCondition, IConditionCheckResult> checkResults)
		{
			// Id, CampaignInfo, Actions, Multiplier and CheckResults are assigned before
			// GetByCheckResults runs, because its duplicate happy-hour error embeds ToString(),
			// which reads those members.
			this.Id = id;
			this.CampaignInfo = campaignInfo;
			this.Actions = actions.ToListIfRequired();
			this.Multiplier = multiplier;
			// The caller's dictionary is kept by reference, not copied.
			this.CheckResults = checkResults;
			this.IsSatisfied = this.GetByCheckResults(checkResults, out var hasHappyHourOrderItemCondition, out var happyHourSatisfiedOrderItems, out var activatedManualConditionsIds, out var acceptedCoupons);
			this.HasHappyHourOrderItemCondition = hasHappyHourOrderItemCondition;
			this.HappyHourSatisfiedOrderItems = happyHourSatisfiedOrderItems;
			this.ActivatedManualConditionsIds = activatedManualConditionsIds;
			this.AcceptedCoupons = acceptedCoupons;
		}

		/// <summary>
		/// Признак того, что условие удовлетворено.
		/// </summary>
		public bool IsSatisfied
		{
			get;
		}

		/// <summary>
		/// Идентификатор привязанного действия к условию.
		/// </summary>
		public Guid Id
		{
			get;
		}

		/// <summary>
		/// Содержит ли условие "время действия в счастливые часы".
		/// </summary>
		public bool HasHappyHourOrderItemCondition
		{
			get;
		}

		/// <inheritdoc />
		public MarketingCampaignInfo CampaignInfo { get; }

		/// <inheritdoc />
		public IList<TAction> Actions { get; }

		/// <summary>
		/// Кратность срабатывания.
		/// </summary>
		public int Multiplier { get; }

		/// <summary>
		/// Результаты проверки условий.
		/// </summary>
		public IReadOnlyDictionary<TCondition, IConditionCheckResult> CheckResults { get; }

		/// <summary>
		/// Идентификаторы состава счета, удовлетворяющие счастливым часам
		/// </summary>
		public ISet<Guid> HappyHourSatisfiedOrderItems { get; }

		/// <summary>
		/// Текстовое представление результатов проверки условий 
		/// </summary>
		public string Description
		{
			get;
		}

		/// <summary>
		/// Идентификаторы активированных маркетинговых компаний
		/// </summary>
		public IList<Guid> ActivatedManualConditionsIds { get; }

		/// <summary>
		/// Подходящие по критериям купоны
		/// </summary>
		public ISet<Coupon> AcceptedCoupons { get; }

		public override string ToString()
		{
			return this.AppendToStringBuilder(new StringBuilder()).ToString();
		}

		public StringBuilder AppendToStringBuilder(StringBuilder sb)
		{
			// IsSatisfied is still false while the constructor's fold runs, so an error message
			// built at that point carries no "<+>" marker.
			if(this.IsSatisfied)
			{
				sb.Append("<+>");
			}

			// Each condition key is cast to IAppendableToStringBuilder, so a condition type
			// without that interface throws InvalidCastException here.
			return sb
				.Append("actions (x", this.Multiplier.ToString(), ") [").Join(", ", this.Actions)
				.Append("], conditions check result: [").Join(", --- ", this.CheckResults,
					(builder, cr) => builder.AppendToStringBuilder((IAppendableToStringBuilder)cr.Key).Append(" - ").AppendToStringBuilder(cr.Value)
				)
				.Append("]");
		}

		public string GetCheckResultsDescription()
		{
			if(this.CheckResults.Count == 0)
			{
				return string.Empty;
			}

			// Each pair renders through the ToString of its key and value; for example, two
			// results give "A - r1; B - r2".
			return string.Join("; ", this.CheckResults.Select(cr => $"{cr.Key} - {cr.Value}"));
		}

		/// <summary>
		/// One shared read-only empty set per element type serves as the default for every binding,
		/// so its mutators throw instead of letting one binding change another's results.
		/// </summary>
		private static class EmptySet<T>
		{
			public static readonly ISet<T> Instance = new ReadOnlyEmptySet<T>();
		}

		/// <summary>
		/// Makes one pass over all results and returns true only if every result is satisfied. An
		/// empty dictionary therefore yields true, with no happy-hour items, no manual ids and no
		/// coupons.
		/// </summary>
		private bool GetByCheckResults(Dictionary<TCondition, IConditionCheckResult> checkResults, out bool hasHappyHourOrderItemCondition, out ISet<Guid> happyHourSatisfiedOrderItems, out IList<Guid> activatedManualConditionsIds, out ISet<Coupon> acceptedCoupons)
		{
			IHappyHourConditionCheckOrderItemsResult happyHourCheckOrderItemsResult = null;
			activatedManualConditionsIds = null;
			acceptedCoupons = null;

			var areAllSatisfied = true;
			foreach(var checkResult in checkResults)
			{
				if(checkResult.Value is IHappyHourConditionCheckOrderItemsResult happyHourResult)
				{
					// A campaign may carry at most one happy-hour order-items result; a second one
					// throws.
					if(happyHourCheckOrderItemsResult != null)
					{
						throw new ArgumentException($"Marketing campaign can not contains more than one \"happy hour\" condition check order items results:\n{this}");
					}

					happyHourCheckOrderItemsResult = happyHourResult;
				}

				// Manual condition ids are collected whether or not that condition was satisfied.
				if(checkResult.Key is ManualCondition)
				{
					(activatedManualConditionsIds ?? (activatedManualConditionsIds = new List<Guid>())).Add(checkResult.Key.Id);
				}

				if(checkResult.Value is CouponConditionCheckResult result)
				{
					if(result.IsSatisfied)
					{
						if(acceptedCoupons == null)
						{
							acceptedCoupons = new HashSet<Coupon>();
						}
						// A null AcceptedCoupons counts as empty. The HashSet drops repeats only
						// by Coupon's equality, which is reference equality, so two Coupon objects
						// with the same number and series both stay.
						CollectionHelper.AddRange(acceptedCoupons, result.AcceptedCoupons ?? new List<Coupon>());
					}
				}

				// &= keeps the loop running after a failed result, so ids, coupons and the
				// duplicate happy-hour check still cover every entry.
				areAllSatisfied &= checkResult.Value.IsSatisfied;
			}

			if(activatedManualConditionsIds == null)
			{
				// An empty array stands in for the list; because it is fixed-size, Add on it
				// throws NotSupportedException.
				activatedManualConditionsIds = new Guid[0];
			}
			hasHappyHourOrderItemCondition = happyHourCheckOrderItemsResult != null;
			// With no happy-hour result the shared empty set is used, so a false
			// HasHappyHourOrderItemCondition always pairs with zero items.
			happyHourSatisfiedOrderItems = hasHappyHourOrderItemCondition ? happyHourCheckOrderItemsResult.SatisfiedOrderItems : EmptySet<Guid>.Instance;

			if (acceptedCoupons == null)
			{
				acceptedCoupons = EmptySet<Coupon>.Instance;
			}

			return areAllSatisfied;
		}

		/// <summary>
		/// An empty set whose queries answer as set theory does for the empty set. It is a subset
		/// of anything, a proper subset only of a non-empty sequence, a superset or equal only of
		/// an empty one, and overlaps nothing.
		/// </summary>
		private sealed class ReadOnlyEmptySet<T> : ISet<T>
		{
			public int Count => 0;

			public bool IsReadOnly => true;

			public bool Contains(T item)
			{
				return false;
			}

			public void CopyTo(T[] array, int arrayIndex)
			{
			}

			public IEnumerator<T> GetEnumerator()
			{
				yield break;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			public bool IsProperSubsetOf(IEnumerable<T> other)
			{
				return other.Any();
			}

			public bool IsProperSupersetOf(IEnumerable<T> other)
			{
				return false;
			}

			public bool IsSubsetOf(IEnumerable<T> other)
			{
				return true;
			}

			public bool IsSupersetOf(IEnumerable<T> other)
			{
				return !other.Any();
			}

			public bool Overlaps(IEnumerable<T> other)
			{
				return false;
			}

			public bool SetEquals(IEnumerable<T> other)
			{
				return !other.Any();
			}

			/// <summary>
			/// Every mutating member throws NotSupportedException, matching IsReadOnly being true.
			/// </summary>
			public bool Add(T item)
			{
				throw new NotSupportedException();
			}

			void ICollection<T>.Add(T item)
			{
				throw new NotSupportedException();
			}

			public void ExceptWith(IEnumerable<T> other)
			{
				throw new NotSupportedException();
			}

			public void IntersectWith(IEnumerable<T> other)
			{
				throw new NotSupportedException();
			}

			public bool Remove(T item)
			{
				throw new NotSupportedException();
			}

			public void SymmetricExceptWith(IEnumerable<T> other)
			{
				throw new NotSupportedException();
			}

			public void UnionWith(IEnumerable<T> other)
			{
				throw new NotSupportedException();
			}

			public void Clear()
			{
				throw new NotSupportedException();
			}
		}
	}
}
