/*
 * Per-company wallet program, identified by a Guid and switched by IsActive.
 */
using System;

namespace jalneLio.Domain.DAL
{
	public interface IAppleWalletProgram
	{
		Guid Id { get; }
		short CompanyId { get; }

		bool IsActive { get; }
	}
}
