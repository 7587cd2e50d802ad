/*
 * Many-to-many link row that assigns one login entry to one permission group.
 */
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.DaldeZa
{
	public class BizUserPermissionsGroupToLoginEntryBinding : BaseEntity
	{
		public virtual DaldeZaLoginEntry LoginEntry { get; set; }
		public virtual BizUserPermissionsGroup BizUserPermissionsGroup { get; set; }

		public BizUserPermissionsGroupToLoginEntryBinding()
		{
		}

		/// <summary>
		/// Stores both references as given without null checks; the public parameterless
		/// constructor leaves both null.
		/// </summary>
		public BizUserPermissionsGroupToLoginEntryBinding(DaldeZaLoginEntry loginEntry, BizUserPermissionsGroup bizUserPermissionsGroup)
		{
			LoginEntry = loginEntry;
			BizUserPermissionsGroup = bizUserPermissionsGroup;
		}
	}
}
