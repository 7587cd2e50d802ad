using System;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    /// <summary>
    /// Продукт из CRM.
    /// Все данные кроме <see cref="BaseEntity.Id"/> будут перезаписаны.
    /// </summary>
    public class CrmProduct : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
    {
        /// <summary>
        /// Id из CRM.
        /// </summary>
        public virtual decimal CrmId { get; set; }

        /// <summary>
        /// Поле для связи с прайс-листом(daldeza).
        /// </summary>
        public virtual decimal PricebookId { get; set; }

        /// <summary>
        /// CRM-sourced; overwritten on every sync like every field except Id.
        /// </summary>
        public virtual string Name { get; set; }

        public virtual decimal Price { get; set; }

        /// <summary>
        /// Lower bound on quantity per order, taken from CRM.
        /// </summary>
        public virtual decimal MinOrderCount { get; set; }

        /// <summary>
        /// Null means CRM gives no upper limit on order count.
        /// </summary>
        public virtual decimal? MaxOrderCount { get; set; }

        /// <summary>
        /// Time of the last sync from CRM.
        /// </summary>
        public virtual DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Тип лицензии на стартовый продукт.
        /// По умолчанию - лицензия.
        /// </summary>
        public virtual CrmProductLicenseType LicenseType { get; set; }

        public override string ToString()
        {
            return
                $"{base.ToString()}:Id={Id}, CrmId={CrmId}, PricebookId={PricebookId}, Name={Name}, Price={Price}, MinOrderCount={MinOrderCount}, MaxOrderCount={MaxOrderCount}, LastUpdateDate={LastUpdateDate}, LicenseType={LicenseType}";
        }

        /// <summary>
        /// Logical deletion, so rows removed in CRM remain referencable.
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }
    }
}
