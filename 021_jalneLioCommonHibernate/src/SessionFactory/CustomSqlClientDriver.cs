/*
 * A SQL Server client driver that, when constructed, resolves the command listener list registered
 * as "adjustCommandListeners" in the service locator and throws if the locator returns null.
 */
using System;
using System.Collections.Generic;
using NHibernate.Driver;
using CommonServiceLocator;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    public class CustomSqlClientDriver : SqlClientDriver
    {
        private readonly IList<IAdjustCommandListener> listeners;

        public CustomSqlClientDriver()
        {
            listeners = ServiceLocator.Current.GetInstance<IList<IAdjustCommandListener>>("adjustCommandListeners");
            if(listeners == null)
                throw new ArgumentNullException("listeners");
        }
    }
}
