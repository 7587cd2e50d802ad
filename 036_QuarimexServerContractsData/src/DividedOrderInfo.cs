/*
 * Plain type linking a parent order id to child order ids.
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
