using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Permissions
{
    /// <summary>
    /// Адаптер для заполнения объединённых прав пользователя для выборки
    /// </summary>
    public sealed class UserAggregatePermissionsInfo
    {
        public string CrmId { [UsedImplicitly] get; set; }

        public string OrgAdminEmail { [UsedImplicitly] get; set; }

        public string UserName { [UsedImplicitly] get; set; }

        public DaldeZaPermissions Permissions { [UsedImplicitly] get; set; }
    }
}
