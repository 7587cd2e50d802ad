/*
 * Treats every sync mode except Complete as partial, and uses the organization's mode when the
 * given mode is null.
 */
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO
{
	public static class PosSyncModeExtension
	{
		[PublicAPI]
		public static bool IsPartialSync(this PosSyncMode? mode, PosSyncMode organizationSyncMode)
		{
			return (mode ?? organizationSyncMode) != PosSyncMode.Complete;
		}
	}
}
