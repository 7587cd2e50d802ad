/*
 * Checks coupon numbers against an order and keeps the order's coupon bindings in step with a
 * request. Validation reports a status for each number, while binding throws on the first bad
 * coupon. For split-bill orders, extra rules compare the submitted coupons with the ids already
 * stored on the order, and most edits are refused. Unbinding and resets clear `CouponIds` and save
 * the order. Activation and deactivation write a coupon transaction for each coupon and set or
 * clear its `WhenActivated` stamp. Every method reads through the static `Repositories` and the
 * caller's session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Transaction;
using Iesi.Collections.Generic;
using JetBrains.Annotations;
using NHibernate;
using Brarovo.Framework.Common;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Front.Exceptions;

namespace midaRex.Pos.Common.Services
{
    public partial class QuarimexPosService
    {
        /// <summary>
        /// Returns one status per submitted number. The checks run in this order: not found,
        /// deleted, already activated, and non-reusable but used by another order. The first check
        /// that fails decides the status, and a coupon that passes all four gets `Success`. Because
        /// `Dictionary.Add` is used, a number repeated in the input throws `ArgumentException`
        /// rather than being reported twice.
        /// </summary>
        private static Dictionary<String, CouponValidationStatus> ValidateCoupons([NotNull] CallContext context, String[] coupons, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order)
        {
            var validatedCoupons = new Dictionary<String, CouponValidationStatus>();
            // Null or empty input returns an empty map at once, so the split-bill comparison below
            // never runs.
            if (coupons.IsNullOrEmpty())
            {
                return validatedCoupons;
            }

            // The id-to-number map exists only for split-bill orders. Leaving it null for other
            // orders also switches off the second pass below.
            var mapIdToCouponNumber = order.IsSplitBill ? new Dictionary<Guid, String>(coupons.Length) : null;

            foreach (var number in coupons)
            {
                var coupon = Repositories.Coupon.TryGetByNumber(context.Session, number);
                // проверка валидности купона
                if (coupon == null)
                {
                    validatedCoupons.Add(number, new CouponValidationStatus(QuarimexFaultReason.CouponNotFound));
                    continue;
                }

                if (mapIdToCouponNumber != null)
                {
                    // This is recorded before the deleted and activated checks, so a coupon that
                    // is found but invalid still counts when comparing against the order's ids.
                    // The indexer is used, so a repeated coupon keeps one entry.
                    mapIdToCouponNumber[coupon.Id] = coupon.Number;
                }

                if (coupon.IsDeleted)
                {
                    validatedCoupons.Add(number, new CouponValidationStatus(QuarimexFaultReason.CouponIsDeleted));
                    continue;
                }

                if (coupon.WhenActivated.HasValue)
                {
                    validatedCoupons.Add(number, new CouponValidationStatus(QuarimexFaultReason.CouponWasAlreadyActivated));
                    continue;
                }

                // Reusable coupons skip the cross-order check. The current order is excluded, so
                // re-validating an order's own coupons passes.
                if (!coupon.Reusable &&  Repositories.Order.IsCouponUsedExceptOfSpecificOrder(coupon.Id, order.Id))
                {
                    validatedCoupons.Add(number, new CouponValidationStatus(QuarimexFaultReason.CouponIsUsedInAnotherOrder));
                    continue;
                }

                validatedCoupons.Add(number, CouponValidationStatus.Success);
            }

            // A null `CouponIds` counts as an empty set, so any coupon that was found will differ
            // from it.
            var orderCouponIds = order.CouponIds ?? new LinkedHashSet<Guid>();
            // `SequenceEqual` depends on order. With stored ids {A,B} and a request of [B,A], the
            // second pass still runs, but each id is present on both sides, so no status changes.
            if (order.IsSplitBill && mapIdToCouponNumber != null
                                  && !orderCouponIds.SequenceEqual(mapIdToCouponNumber.Keys))
            {
                ValidateCouponsForSplitBill(context.Session, validatedCoupons, orderCouponIds, mapIdToCouponNumber);
            }

            return validatedCoupons;
        }

        /// <summary>
        /// Runs a second pass with two rules. Here `validatedCoupons` maps id to number for the
        /// coupons found in the request, and `result` is the status map keyed by number. A stored
        /// coupon missing from the request is marked `CouponCreatedProhibitedForSplitBill`, and a
        /// requested coupon missing from the stored set is marked
        /// `CouponRemovedProhibitedForSplitBill`. Example: stored {A,B} and request [A,C], all
        /// valid in the first pass, give B the first reason and C the second.
        /// </summary>
        private static void ValidateCouponsForSplitBill([NotNull] ISession session,
                                                        [NotNull] Dictionary<String, CouponValidationStatus> result,
                                                        [NotNull] LinkedHashSet<Guid> orderCoupons,
                                                        [NotNull] Dictionary<Guid, String> validatedCoupons)
        {
            // Контроль принадлежности купонов разным потомкам для SplitBill.
            // Cписок купонов в потомке совпадает с купонами родителя (если они прилетели на родителя и еще не раскиданы между потомками).
            // При привязке/отвязке конкретного купона (из UI) к одному из потомков (UnbindCouponFromOrder) мы контроль синхронизации потомков нарушаем:
            // - если купон был перенесен, то на стороне родителя он не найдется
            // - если новый купон был добавлен в одного из потомков, тогда на стороне родителя список отличается.
            // Поэтому при валидации купонов требуемый нам функционал делается вторым проходом после поиска купонов.
            foreach (var orderCouponId in orderCoupons)
            {
                // Выбираем из БД купоны из родителя, для которых не проверялась валидность.
                if (!validatedCoupons.TryGetValue(orderCouponId, out _))
                {
                    // The coupon is loaded by id only to learn its number, because `result` is
                    // keyed by number.
                    var coupon = Repositories.Coupon.TryGetById(session, orderCouponId);
                    if (coupon == null)
                    {
                        // A stored id with no coupon row is keyed by `String.Empty`, so all such
                        // misses share one entry.
                        result[String.Empty] = new CouponValidationStatus(QuarimexFaultReason.CouponForSplitBillNotFound);
                        continue;
                    }

                    // Невалидация для купонов из родителя, которые не проверялись первым проходом.
                    if (!validatedCoupons.ContainsKey(orderCouponId))
                    {
                        // Only an absent or valid status is replaced, so a failure found in the
                        // first pass, such as `CouponIsDeleted`, keeps its reason.
                        if (!result.TryGetValue(coupon.Number, out var validateResult) || validateResult.IsValid)
                        {
                            result[coupon.Number] = new CouponValidationStatus(QuarimexFaultReason.CouponCreatedProhibitedForSplitBill);
                        }
                    }
                }
            }

            // Невалидация купонов добавленных в одного из потомком SplitBill, но отсутствующих в родителе
            foreach (var validatedCoupon in validatedCoupons)
            {
                var couponId = validatedCoupon.Key;
                var couponNumber = validatedCoupon.Value;

                // This selects requested coupons whose ids are not among the order's stored ids.
                if (!orderCoupons.Contains(couponId))
                {
                    if (!result.TryGetValue(couponNumber, out var validateResult) || validateResult.IsValid)
                    {
                        result[couponNumber] = new CouponValidationStatus(QuarimexFaultReason.CouponRemovedProhibitedForSplitBill);
                    }
                }
            }
        }

        /// <summary>
        /// Guards run in a fixed order. An order with no coupons only logs and returns, a
        /// split-bill order throws, and a closed order throws `OrderAlreadyClosed`. Only after all
        /// three does `CancelCoupons` clear every binding and save the order.
        /// </summary>
        private static void UnbindCouponsFromOrder([NotNull] CallContext ctx, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order)
        {
            if (order.CouponIds.IsNullOrEmpty())
            {
                Log.Info($"Can not unbind coupons from order {order.Id}. Order does not contain coupons");
                return;
            }

            if (order.IsSplitBill)
            {
                ThrowCouponsModifiedInSplitBillMode();
            }

            var isOrderClosed = Repositories.Transaction.IsOrderClosed(ctx.Session, order.Id);
            if (isOrderClosed)
            {
                throw new JalneLioException($"Order with id {order.Id} closed", Resources.OrderAlreadyClosed, JalneLioFaultReason.OrderAlreadyClosed);
            }

            CancelCoupons(order);
        }

        /// <summary>
        /// Uses the same guards as the all-coupons variant, plus a blank number that logs and
        /// returns. `CancelCoupon` then throws if the number matches no coupon.
        /// </summary>
        private static void UnbindCouponFromOrder([NotNull] CallContext ctx, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order, String couponNumber)
        {
            if (couponNumber.IsNullOrWhiteSpace())
            {
                Log.Info($"Can not unbind empty coupon from order {order.Id}.");
                return;
            }

            if (order.CouponIds.IsNullOrEmpty())
            {
                Log.Info($"Can not unbind coupon from order {order.Id}. Order does not contain coupons.");
                return;
            }

            if (order.IsSplitBill)
            {
                ThrowCouponsModifiedInSplitBillMode();
            }

            var isOrderClosed = Repositories.Transaction.IsOrderClosed(ctx.Session, order.Id);
            if (isOrderClosed)
            {
                throw new JalneLioException($"Order with id {order.Id} is closed.", Resources.OrderAlreadyClosed, JalneLioFaultReason.OrderAlreadyClosed);
            }

            CancelCoupon(ctx, order, couponNumber);
        }

        /// <summary>
        /// Returns true only when `order.CouponIds` was replaced and the caller still has to save
        /// the order. An empty request unbinds everything through `UnbindCouponsFromOrder`, which
        /// saves the order itself, and then returns false. Unlike `ValidateCoupons`, this method
        /// stops at the first bad coupon with a `JalneLioException`.
        /// </summary>
        private static Boolean CreateOrUpdateCouponBindings([NotNull] CallContext context, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order, String[] coupons)
        {
            if (coupons == null || coupons.Length == 0)
            {
                if (!order.CouponIds.IsNullOrEmpty())
                {
                    UnbindCouponsFromOrder(context, order);
                }

                return false;
            }

            // A split-bill order may not change its coupon count. A null `CouponIds` gives a null
            // count, which never equals `Length`, so it also throws.
            if (order.IsSplitBill && order.CouponIds?.Count != coupons.Length)
            {
                ThrowCouponsModifiedInSplitBillMode();
            }

            var orderCouponIds = new LinkedHashSet<Guid>();
            foreach (var number in coupons)
            {
                var existingCoupon = Repositories.Coupon.TryGetByNumber(context.Session, number);

                if (existingCoupon == null)
                {
                    throw new JalneLioException($"Coupon is not found by number {number}", Resources.CouponNotFound, JalneLioFaultReason.CouponNotFound);
                }

                if (existingCoupon.IsDeleted)
                {
                    throw new JalneLioException($"Coupon is deleted {number}", Resources.CouponIsDeleted, JalneLioFaultReason.CouponNotFound);
                }

                // An already activated coupon on a closed order makes the method return false
                // without touching the bindings, so a repeated request after the close does not
                // fail. On an open order it throws.
                if (existingCoupon.WhenActivated != null)
                {
                    var isOrderClosed = Repositories.Transaction.IsOrderClosed(context.Session, order.Id);
                    if (isOrderClosed)
                    {
                        // Сервер не ощущает потерю подключения, поэтому решили просто логировать.
                        Log.Info("Coupon activation was skipped for closed order");
                        return false;
                    }

                    throw new JalneLioException($"Coupon was activated {number}", Resources.CouponWasAlreadyActivated, JalneLioFaultReason.CouponWasAlreadyActivated);
                }

                if (!existingCoupon.Reusable && Repositories.Order.IsCouponUsedExceptOfSpecificOrder(existingCoupon.Id, order.Id))
                {
                    throw new JalneLioException("Coupon is used in another order", Resources.CouponIsUsedInAnotherOrder, JalneLioFaultReason.CouponIsUsedInAnotherOrder);
                }

                // `LinkedHashSet` keeps the request order and drops repeated ids, so [X,X] is
                // stored as {X}.
                orderCouponIds.Add(existingCoupon.Id);
            }

            if (order.CouponIds == null)
            {
                if (order.IsSplitBill)
                {
                    ThrowCouponsModifiedInSplitBillMode();
                }

                order.CouponIds = orderCouponIds;
                return true;
            }

            // The comparison depends on order, so the same coupons in a new order count as a
            // change and are saved.
            if (order.CouponIds.SequenceEqual(orderCouponIds))
            {
                return false;
            }

            if (order.IsSplitBill)
            {
                ThrowCouponsModifiedInSplitBillMode();
            }

            order.CouponIds = orderCouponIds;
            return true;
        }

        /// <summary>
        /// Reset купонов по заказу счета
        /// </summary>
        private static void CancelCoupons([NotNull] Quarimex.Pos.Domain.BO.PosOrder order)
        {
            // A null set returns without saving. An empty but non-null set is still set to null
            // and saved.
            if (order.CouponIds == null)
                return;

            order.CouponIds = null;
            Repositories.Order.Update(order);

            Log.Debug(String.Format("Coupons are reset for order ({0}) {1}", order.Number, order.Id));

        }

        /// <summary>
        /// An order without bindings returns before the lookup. Otherwise an unknown number throws
        /// `CouponNotFound`, even if the order holds other coupons.
        /// </summary>
        private static void CancelCoupon([NotNull] CallContext context, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order, String couponNumber)
        {
            if (order.CouponIds == null)
                return;

            var coupon = Repositories.Coupon.TryGetByNumber(context.Session, couponNumber);
            if (coupon == null)
            {
                throw new JalneLioException("Coupon is not found by number " + couponNumber, Resources.CouponNotFound, JalneLioFaultReason.CouponNotFound);
            }

            // `Remove` returns false when the id is not bound, and then nothing is saved.
            if (!order.CouponIds.Remove(coupon.Id))
                return;

            Repositories.Order.Update(order);

            Log.Debug(String.Format("Coupon {0} is reset for order ({1}) {2}", coupon, order.Number, order.Id));

        }

        /// <summary>
        /// Деактивация купонов текущего заказа, обработкой транзакций
        /// </summary>
        /// <param name="order">Текущий заказ</param>
        private static void CouponDeactivation([NotNull] ISession session, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order)
        {
            // Writes a `CouponDeactivationTransaction` for each bound coupon and sets
            // `WhenActivated` to null, so validation no longer reports the coupon as already
            // activated. The guest is loaded again for every coupon.
            if (order.CouponIds.IsNullOrEmpty())
                return;

            foreach (var coupon in Repositories.Coupon.GetByIds(session, order.CouponIds, true))
            {
                var currentGuest = order.GuestId.HasValue ? Repositories.Guest.GetById(session, order.GuestId.Value) : null;
                var couponDeactivationTransaction = new CouponDeactivationTransaction(coupon, order.Id, currentGuest, SystemTime.Now, order.TerminalGroupId);
                Repositories.Transaction.Add(session, couponDeactivationTransaction);
                coupon.WhenActivated = null;
                Repositories.Coupon.Update(session, coupon);
            }
        }

        /// <summary>
        /// Keeps only the bound coupons that the loyalty result lists as activated, matched on both
        /// number and series id, and orders them as they are stored on the order. A null
        /// `CouponIds` gives an empty array, never null.
        /// </summary>
        private static Quarimex.Pos.Domain.BO.Coupon.Coupon[] GetActiveCoupons([NotNull] ISession session, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order, [NotNull] ISet<LoyaltyProgramEngine.Context.Coupon> activatedCoupons)
        {
            if (order.CouponIds == null)
            {
                return Array.Empty<Quarimex.Pos.Domain.BO.Coupon.Coupon>();
            }

            // Maps each id to its position, for example {C,A,B} gives C=0, A=1, B=2. The ids come
            // from a set, so `ToDictionary` meets no duplicate key.
            var idOrder = order.CouponIds.Select((id, index) => new { id, index })
                               .ToDictionary(x => x.id, x => x.index);

            return Repositories.Coupon.GetByIds(session, order.CouponIds, false)
                         .OrderBy(c => idOrder[c.Id])
                         .Where(
                             coupon => activatedCoupons.Any(activatedCoupon => activatedCoupon.Number == coupon.Number && activatedCoupon.SeriesId == coupon.Series.Id)
                         )
                         .ToArray();
        }

        /// <summary>
        /// When no bound coupon is active, the bindings are cleared, the order is saved and null is
        /// returned, which is why callers use `?.`. Otherwise each active coupon gets a
        /// `CouponActivationTransaction`. Only non-reusable coupons get a `WhenActivated` stamp,
        /// which is what blocks reuse during validation, but every coupon is updated.
        /// </summary>
        private static Quarimex.Pos.Domain.BO.Coupon.Coupon[] ActivateCoupons([NotNull] ISession session, [NotNull] Quarimex.Pos.Domain.BO.PosOrder order, [NotNull] ISet<LoyaltyProgramEngine.Context.Coupon> activatedCoupons)
        {
            var activeCoupons = GetActiveCoupons(session, order, activatedCoupons);

            if (activeCoupons.IsNullOrEmpty())
            {
                order.CouponIds = null;
                Repositories.Order.Update(order);
                return null;
            }

            foreach (var coupon in activeCoupons)
            {
                var currentGuest = order.GuestId.HasValue ? Repositories.Guest.GetById(session, order.GuestId.Value) : null;
                var couponActivationTransaction = new CouponActivationTransaction(coupon, order.Id, currentGuest, SystemTime.Now, order.TerminalGroupId);
                Repositories.Transaction.Add(session, couponActivationTransaction);
                if (!coupon.Reusable)
                {
                    coupon.WhenActivated = SystemTime.Now;
                }
                Repositories.Coupon.Update(session, coupon);
            }

            return activeCoupons;
        }

        /// <summary>
        /// Always throws with reason `InternalError`, so callers treat the call as the end of their
        /// path.
        /// </summary>
        private static void ThrowCouponsModifiedInSplitBillMode()
        {
            throw new JalneLioException("Coupons update is not allowed in SplitBill mode.", Resources.CouponUpdateNotAllowedInSplitBill, JalneLioFaultReason.InternalError);
        }
    }
}
