/*
 * Data holder linking an organization, by id and CRM id, to a DaldeZaPermissions value.
 */
using System;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Permissions
{
    /// <summary>
    /// Адаптер для создания перечня групповых прав для организаций администратора
    /// </summary>
    public sealed class GroupOrganizationsPermissionsInfo
    {
        /// <summary>
        /// Parameterless constructor for code that creates the object and then fills its
        /// properties.
        /// </summary>
        [UsedImplicitly]
        public GroupOrganizationsPermissionsInfo()
        {
        }

        /// <summary>
        /// Sets all three properties in one call.
        /// </summary>
        public GroupOrganizationsPermissionsInfo(string crmId, Guid organizationId, DaldeZaPermissions permissions)
        {
            CrmId = crmId;
            OrganizationId = organizationId;
            Permissions = permissions;
        }

        public string CrmId { [UsedImplicitly] get; set; }

        public Guid OrganizationId { [UsedImplicitly] get; set; }

        public DaldeZaPermissions Permissions { [UsedImplicitly] get; set; }
    }
}
