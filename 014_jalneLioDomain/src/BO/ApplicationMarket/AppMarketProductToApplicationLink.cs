/*
 * Persisted association between an application and an application-market product, recording a
 * decimal quantity and the date it was last updated; the public constructor sets all four values
 * together, and they stay settable afterwards.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    public class AppMarketProductToApplicationLink : BaseEntity
    {
        protected AppMarketProductToApplicationLink() { }

        public AppMarketProductToApplicationLink(Application application, AppMarketProduct product, decimal count, DateTime lastUpdateDate)
        { 
            Product = product;
            Application = application;
            Count = count;
            LastUpdateDate = lastUpdateDate;
        }

        public virtual AppMarketProduct Product { get; set; }

        public virtual Application Application { get; set; }

        public virtual decimal Count { get; set; }

        public virtual DateTime LastUpdateDate { get; set; }
        
        public override string ToString()
        {
            // Dereferences both Application and Product, so formatting throws when either link is
            // null.
            return $@"{base.ToString()}:Id={Id}, ApplicationId={Application.Id}, AppMarketProductId={Product.Id}, Count={Count}, LastUpdateDate: {LastUpdateDate}.";
        }
    }
}
