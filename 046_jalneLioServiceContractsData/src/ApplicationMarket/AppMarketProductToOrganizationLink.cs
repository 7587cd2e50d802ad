/*
 * Carries, as a data contract, one organization's hold on an application market product: the
 * organization's id and name, the full AppMarketProduct, how many licenses remain and a user id
 * string for external applications. In code the five-argument constructor is the only way to build
 * one. Deserialization instead fills the same public setters directly.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    [DataContract]
    public class AppMarketProductToOrganizationLink
    {
        /// <summary>
        /// Stores the product reference as given, so later changes to that AppMarketProduct show
        /// through this link.
        /// </summary>
        public AppMarketProductToOrganizationLink(Guid organizationId, string organizationName, AppMarketProduct product, decimal availableLicenseCount, string userIdForExternalApplications)
        {
            OrganizationId = organizationId;
            OrganizationName = organizationName;
            Product = product;
            AvailableLicenseCount = availableLicenseCount;
            UserIdForExternalApplications = userIdForExternalApplications;
        }
        /// <summary>
        /// Идентификатор организации, которой принадлежит продукт.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }
        /// <summary>
        /// Наименование организации, которой принадлежит продукт.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OrganizationName { get; set; }
        /// <summary>
        /// Продукт, который принадлежит организации.
        /// </summary>
        [DataMember(IsRequired = true)]
        public AppMarketProduct Product { get; set; }
        /// <summary>
        /// Количество доступных лицензий.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal AvailableLicenseCount { get; set; }
        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string UserIdForExternalApplications { get; set; }
    }
}
