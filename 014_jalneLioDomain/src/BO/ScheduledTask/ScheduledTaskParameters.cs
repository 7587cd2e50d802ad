/*
 * Base for serializable scheduled-task parameters: each subclass implements Validate for its own
 * values and CheckRuntimeParameters against the task, and can use the static role checks. These
 * checks load the user's login entry by name and throw InvalidOperationException with the caller's
 * message when the role check fails.
 */
using System;

using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.BO.DaldeZa;

using JetBrains.Annotations;

using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.ScheduledTask
{
	[DataContract]
	public abstract class ScheduledTaskParameters
	{
		[PublicAPI]
		public virtual ScheduledTaskVersion Version => default(ScheduledTaskVersion);

		protected ScheduledTaskParameters()
		{
		}

		[UsedImplicitly]
		public abstract void Validate();

		[UsedImplicitly]
		public abstract void CheckRuntimeParameters(ScheduledTask task);

		/// <summary>
		/// Проверить что пользователь админ.
		/// </summary>
		protected static void CheckIsAdmin(string userName, string errorMessage)
		{
			CheckUserHasGlobalRole(userName, DaldeZaGlobalRoles.Administrator, errorMessage);
		}

		/// <summary>
		/// Проверить что пользователь админ или оператор.
		/// </summary>
		protected static void CheckIsAdminOrOperator(string userName, string errorMessage)
		{
			CheckUserHasGlobalRole(userName, DaldeZaGlobalRoles.Administrator | DaldeZaGlobalRoles.Operator, errorMessage);
		}

		/// <summary>
		/// Проверить что пользователь админ или саппорт.
		/// </summary>
		protected static void CheckIsAdminOrSupport(string userName, string errorMessage)
		{
			// Accepts the administrator, operator and support roles combined into one flag value.
			CheckUserHasGlobalRole(userName, DaldeZaGlobalRoles.Administrator | DaldeZaGlobalRoles.Operator | DaldeZaGlobalRoles.Support, errorMessage);
		}

		protected static void CheckUserHasGlobalRole(string userName, DaldeZaGlobalRoles roles, string errorMessage)
		{
			var userLoginEntry = DAL.DALs.DaldeZaLoginEntry.GetByUserName(userName);
			// The roles go to HasAnyGlobalRoles as one combined flag value; a false result throws
			// with the caller's message.
			if (!userLoginEntry.HasAnyGlobalRoles(roles))
			{
				throw new InvalidOperationException(errorMessage);
			}
		}
	}
}
