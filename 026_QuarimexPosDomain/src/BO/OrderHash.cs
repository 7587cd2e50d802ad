/*
 * Stores an integer hash for an order under the order's Guid; GenerateIdIfEmpty does nothing, so
 * the id is the constructor's order id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using NHibernate.Mapping.ByCode;
using NHibernate.Mapping.ByCode.Conformist;

namespace Quarimex.Pos.Domain.BO
{
	public class OrderHash : BaseGenericEntity<Guid>
	{
		protected OrderHash()
		{

		}

		public OrderHash(Guid orderId, int hashCode)
		{
			Id = orderId;
			HashCode = hashCode;
		}

		public virtual int HashCode { get; set; }

		public override void GenerateIdIfEmpty()
		{
		}
	}
}
