/*
 * Copies every PosOrder, with its activated manual condition ids and coupon id, into the Order
 * repository, then empties the SQL order tables, in one transaction. Order is initialized before
 * the first Add. If anything throws, Order.Clean runs before the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using static Quarimex.Pos.Domain.Repositories;
using jalneLio.Common.Domain;
using jalneLio.Common.Hibernate.DAL;
using Quarimex.Pos.Upgrades;
using NHibernate;
using NHibernate.Dialect;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class MovePosOrderFromTableToLiteDbUpgrade : AbstractPosUpgradeScript
    {
        public override string Code => base.Code + "v5";

        protected override void UpgradeAfterSchemaUpdated()
        {
            try
            {
                CurrentSessionManager.RunTransacted(
                    session =>
                    {
                        var orders = new Repository<PosOrder>().GetAll(session);
                        Order.Initialize();

                        foreach (var order in orders)
                        {
                            var manualActions = session.CreateSQLQuery("select ManualConditionId from ActivatedManualCondition where PosOrderId = :orderId")
                                .SetParameter("orderId", order.Id)
                                .List<Guid>();
                            foreach (var manualActionId in manualActions)
                            {
                                order.ActivatedManualConditions.Add(manualActionId);
                            }

                            // UniqueResult<Guid?> gives null for an order without a coupon binding
                            // and throws if it has more than one.
                            order.CouponId = session.CreateSQLQuery("select CouponId from CouponOrderBinding where OrderId = :orderId")
                                .SetParameter("orderId", order.Id)
                                .UniqueResult<Guid?>();

                            Order.Add(order);
                        }

                        session.Flush();

                        // The OrderId foreign keys are dropped first, so deleting PosOrder rows is
                        // not blocked by transactions that still reference them.
                        DropForeignKeyConstraintIfExists("Transaction", "OrderId");
                        DropForeignKeyConstraintIfExists("TransactionUnconfirmed", "OrderId");

                        // Child tables are emptied before PosOrder: first coupon bindings, manual
                        // conditions and items, then orders, then Delivery.
                        session.CreateSQLQuery(
                            @"
DELETE FROM CouponOrderBinding;
DELETE FROM ActivatedManualCondition;
DELETE FROM OrderItem;
DELETE FROM PosOrder;
DELETE FROM Delivery;")
                            .ExecuteUpdate();

                        session.Flush();
                    });
            }
            catch (Exception)
            {
                Order.Clean();
                throw;
            }
        }
    }
}
