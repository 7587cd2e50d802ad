/*
 * Restaurateur login built on AbstractLoginEntry from a user name and password hash, adding a
 * last-update time and the logical-delete fields.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.MidaRex
{
	public class RestaurateurLogin : AbstractLoginEntry, ILogicallyDeletable
	{
		protected RestaurateurLogin()
		{
		}

		public RestaurateurLogin(string userName, string passwordHash)
			: base(userName, passwordHash)
		{
		}

		public virtual DateTime? LastUpdate { get; set; }

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }
	}
}
