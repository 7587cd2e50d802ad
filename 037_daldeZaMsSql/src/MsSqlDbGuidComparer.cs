/*
 * Orders GUIDs the way SQL Server sorts uniqueidentifier values: both are converted to SqlGuid,
 * whose comparison weighs the last six bytes first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using jalneLio.Common.Domain.DbGuid;

namespace daldeZa.MsSql
{
	public class MsSqlDbGuidComparer : IDbGuidComparer, IComparer<Guid>
    {
        public int Compare(Guid x, Guid y)
        {
			var xSqlGuid = new SqlGuid(x);
			var ySqlGuid = new SqlGuid(y);
			return xSqlGuid.CompareTo(ySqlGuid);
        }
    }
}
