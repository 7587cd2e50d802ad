using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Reads the fragmentation of the database's indexes and stores it for the defragmentation worker.
	/// </summary>
	public interface IIndexInfoCollector
	{
		IList<DbIndexInfo> Run(ISessionManager sessionManager);
	}
}
