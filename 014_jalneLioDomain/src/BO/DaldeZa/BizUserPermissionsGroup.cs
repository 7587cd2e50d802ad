/*
 * Named permission group with an active flag, which the binding entities link to logins and
 * organizations.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.DaldeZa
{
	public class BizUserPermissionsGroup : BaseEntity
	{
		public virtual string Name { get; set; }
		public virtual bool IsActive { get; set; }

		public BizUserPermissionsGroup()
        {
        }

        /// <summary>
        /// Takes the Id from the caller instead of leaving it at its default.
        /// </summary>
        public BizUserPermissionsGroup(Guid id, string name, bool isActive)
        {
            Id = id;
			Name = name;
			IsActive = isActive;
        }
    }
}
