using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    /// <summary>
    /// Market product that groups applications. MaxOrderCount is required but nullable: the element
    /// must be present and may be nil. Applications is optional and reads as null when absent, not
    /// as an empty list.
    /// </summary>
    [DataContract]
    public class AppMarketProduct
    {
        /// <summary>
        /// Возвращает идентификатор продукта магазина приложений.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает название продукта магазина приложений.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Возвращает краткое описание продукта магазина приложений.
        /// </summary>
        [DataMember(IsRequired = false)]
        public virtual string Description { get; set; }

        /// <summary>
        /// Возвращает url логотипа продукта магазина приложений.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Возвращает цену продукта за единицу.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Price { get; set; }

        /// <summary>
        /// Возвращает минимальное количество лицензий на продукт, ограниченное прайс листом.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal MinOrderCount { get; set; }

        /// <summary>
        /// Возвращает максимальное количество лицензий на продукт, ограниченное прайс листом.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal? MaxOrderCount { get; set; }

        /// <summary>
        /// Возвращает тип лицензии продукта.
        /// </summary>
        [DataMember(IsRequired = true)]
        public ProductLicenseType LicenseType { get; set; }

        /// <summary>
        /// Возвращает признак был бесплатен продукт.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsFree { get; set; }

        /// <summary>
        /// Признак, что цену можно скрыть в UI.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool HidePrice { get; set; }

        /// <summary>
        /// Возвращает приложения-составляющие данный продукт.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IList<Application> Applications { get; set; }

        /// <summary>
        /// Prints only Id and Name, for example Id:&lt;guid&gt;, Name:&lt;name&gt;.
        /// </summary>
        public override string ToString()
        {
            return $"Id:{Id}, Name:{Name}";
        }
    }
}
