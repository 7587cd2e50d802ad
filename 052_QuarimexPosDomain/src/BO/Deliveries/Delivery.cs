/*
 * Plain delivery record with a date, a delivery type, address parts and source fields. Every
 * property is publicly settable, and the public constructor sets none of them.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Deliveries
{
    public class Delivery : BaseEntity
    {
        public virtual DateTime DeliveryDate { get; set; }
        public virtual DeliveryType DeliveryType { get; set; }

        public virtual String Street { get; set; }
        public virtual String City { get; set; }
        public virtual String Region { get; set; }

        public virtual String SourceKey { get; set; }
        public virtual String MarketingSource { get; set; }

        public Delivery()
        {
        }
    }
}
