/*
 * Flag set of backup modes, where BackupOrCopy combines BackupOnly and CopyOnly.
 */
using System;

namespace jalneLio.Common.Domain.DAL
{
	[Flags]
	public enum DatabaseBackupMode
	{
		Unknown = 0,
		Skip = 1,
		BackupOnly = 2,
		CopyOnly = 4,
		BackupOrCopy = BackupOnly | CopyOnly,
		Full = 8
	}
}
