using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    /// <summary>
    /// Описывает продукт в списке
    /// </summary>
    [DataContract]
    public class ProductListItem
    {
        /// <summary>
        /// Возвращает идентификатор организации, которая владеет данным продуктом
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Возвращает идентификатор продукта
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid ProductId { get; set; }

        /// <summary>
        /// Возвращает название продукта
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Возвращает ссылку на иконку продукта
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Возвращает признак включенности данного продукта
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Возвращает количество доступных лицензий
        /// </summary>
        [DataMember(IsRequired = true)]
        public int AvailableLisencesCount { get; set; }

        /// <summary>
        /// Возвращает тип лицензии для данного продукта
        /// </summary>
        [DataMember(IsRequired = true)]
        public ProductLicenseType ProductLicenseType { get; set; }

        /// <summary>
        /// Возвращает источник предоставления доступа к лицензии
        /// </summary>
        [DataMember(IsRequired = true)]
        public AccessRightChangeSource? AccessRightChangeSource { get; set; }
    }
}
