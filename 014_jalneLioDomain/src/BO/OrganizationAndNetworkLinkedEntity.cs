namespace jalneLio.Domain.BO
{
    #region Using Directives

    using System;

    using Common.Domain.BO.DB;

    #endregion

    /// <summary>
    /// Энтити, привязанная к организации <see cref="Organization" /> или сети <see cref="Network" />.
    /// </summary>
    public interface IOrganizationAndNetworkLinkedEntity
    {
        /// <summary>
        /// Организация <see cref="Organization" />.
        /// </summary>
        Organization Organization { get; }

        /// <summary>
        /// Сеть <see cref="Network" />.
        /// </summary>
        Network Network { get; }
    }

    /// <summary>
    /// Every lookup prefers the network and falls back to the organization. When both are null, the
    /// organization access throws NullReferenceException, not ArgumentException.
    /// </summary>
    public static class OrganizationAndNetworkLinkedEntityBoHelper
    {
        /// <summary>
        /// Возвращает идентификатор сети <see cref="Network" /> или иначе - организации <see cref="Organization" />.
        /// Если не задана не сеть, ни организация, то бросает исключение.
        /// </summary>
        public static Guid GetOrganizationOrNetworkId(this IOrganizationAndNetworkLinkedEntity entity)
        {
            // A network whose Id is Guid.Empty is still used, because only a null network falls
            // through.
            return entity.Network?.Id ?? entity.Organization.Id;
        }

        /// <summary>
        /// Возвращает системное имя элемента сети <see cref="Network" /> или иначе - организации <see cref="Organization" />.
        /// Если не задана не сеть, ни организация, то бросает исключение.
        /// </summary>
        public static string GetOrganizationOrNetworkName(this IOrganizationAndNetworkLinkedEntity entity)
        {
            return entity.Network?.Name ?? entity.Organization.Name;
        }

        /// <summary>
        /// Возвращает компанию сети <see cref="Network" /> или иначе - организации <see cref="Organization" />.
        /// Если не задана не сеть, ни организация, то бросает исключение.
        /// </summary>
        public static Company GetCompany(this IOrganizationAndNetworkLinkedEntity organizationAndNetwork)
        {
            return organizationAndNetwork.Network?.Company ?? organizationAndNetwork.Organization.Company;
        }
    }
}
