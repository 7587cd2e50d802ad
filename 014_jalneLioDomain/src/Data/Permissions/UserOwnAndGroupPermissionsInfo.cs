using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;
using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Permissions
{
    /// <summary>
    /// Адаптер по информации о собственных и групповых правах пользователя
    /// </summary>
    public sealed class UserOwnAndGroupPermissionsInfo
    {
        public string CrmId { [UsedImplicitly] get; set; }

        public Guid Id { [UsedImplicitly] get; set; }

        public DaldeZaPermissions Permissions { [UsedImplicitly] get; set; }

        /// <summary>
        /// Идентификатор группы прав <see cref="BizUserPermissionsGroup"/> (если не null)
        /// </summary>
        public Guid? BizUserPermissionsGroupId { [UsedImplicitly] get; set; }
    }
}
