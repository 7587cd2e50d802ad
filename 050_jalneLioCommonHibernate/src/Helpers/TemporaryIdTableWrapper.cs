/*
 * Fixes the element type of TempTableWrapper to Guid; both constructors pass the session, the
 * table prefix and the optional value set straight to the base.
 */
using System;
using System.Collections.Generic;
using NHibernate;

namespace jalneLio.Common.Hibernate.Helpers
{
    [Obsolete("Use base generic class")]
    public class TemporaryIdTableWrapper : TempTableWrapper<Guid>
    {
        public TemporaryIdTableWrapper(ISession session, string tablePrefix) : base(session, tablePrefix)
        {
        }

        public TemporaryIdTableWrapper(ISession session, string tablePrefix, ISet<Guid> values) 
            : base(session, tablePrefix, values)
        {
        }
    }
}
