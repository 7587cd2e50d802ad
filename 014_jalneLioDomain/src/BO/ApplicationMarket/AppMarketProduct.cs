/*
 * Persisted application-market product carrying display data, CRM product and price-book
 * identifiers, and flags for free products and hidden prices. It is logically deletable through
 * IsDeleted and WhenDeleted.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    public class AppMarketProduct : BaseRevisionEntity, ILogicallyDeletable, ILogicallyDeletableReadonly, ICompanyExportEntity
    {
        public virtual string Name { get; set; }

        public virtual string Description { get; set; }
        
        public virtual string LogoUrl { get; set; }

        public virtual decimal CrmProductId { get; set; }

        public virtual decimal CrmPricebookId { get; set; }

        public virtual bool IsFree { get; set; }

        public virtual bool HidePrice { get; set; }

        public override string ToString()
        {
            // Includes only Id, CRM product id and name, not the price-book or display fields.
            return $@"Id = {Id}, CrmProductId = {CrmProductId}, Name = {Name}";
        }

        public virtual bool IsDeleted { get; set; }

        [CompanyExportIgnore("Not exists in db.")]
        public virtual DateTime? WhenDeleted { get; set; }
    }
}
