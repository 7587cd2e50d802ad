/*
 * Immutable snapshot of a Google Pay program's active flag and optional corporate program id.
 */
using System;

namespace jalneLio.Domain.BO.GooglePay
{
	public sealed class CachedGooglePayProgram
	{
		public CachedGooglePayProgram(bool isActive, Guid? corporateProgramId)
		{
			IsActive = isActive;
			CorporateProgramId = corporateProgramId;
		}

		public bool IsActive { get; }
		public Guid? CorporateProgramId { get; }
	}
}
