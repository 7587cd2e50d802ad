using System;
using System.Collections.Generic;

namespace jalneLio.Common.Domain.DbGuid
{
	/// <summary>
	/// Orders Guids the way the database sorts its uniqueidentifier column.
	/// </summary>
	public interface IDbGuidComparer : IComparer<Guid>
	{
	}
}
