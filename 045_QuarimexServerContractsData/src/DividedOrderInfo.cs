/*
 * Plain class without data-contract attributes that links one parent order id to an array of child
 * order ids.
 */
using System;
namespace Quarimex.Server.Contracts.Data
{
    public sealed class DividedOrderInfo
    {
        public Guid ParentOrderId { get; set; }
        public Guid[] ChildOrdersId { get; set; }
    }
}
