/*
 * Extends the Microsoft.Data.SqlClient NHibernate driver by resolving the list named
 * "adjustCommandListeners" from the service locator on construction, throwing when the result is
 * null.
 */
using System;
using CommonServiceLocator;
using System.Collections.Generic;
using NHibernate.Driver;

namespace jalneLio.Common.Hibernate.SessionFactory
{
	public class CustomSqlClientDriver : MicrosoftDataSqlClientDriver
	{
		private readonly IList<IAdjustCommandListener> listeners;

		public CustomSqlClientDriver()
		{
			listeners = ServiceLocator.Current.GetInstance<IList<IAdjustCommandListener>>("adjustCommandListeners");
			if (listeners == null)
				throw new ArgumentNullException("listeners");
		}
	}
}
