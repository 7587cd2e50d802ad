using System;

namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// Where a guest credential is looked up; the flags combine, and the search tries each set one.
	/// </summary>
	[Flags]
	public enum UserSearchScope
	{
		Card = 0x1,
		CardNumber = 0x2,
		CertificateNumber = 0x4,
		Phone = 0x8,
		Email = 0x10
	}
}
