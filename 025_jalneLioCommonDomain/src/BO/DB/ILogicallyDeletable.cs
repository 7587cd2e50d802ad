/*
 * Read-only and settable contracts for a logical-deletion flag and its nullable deletion time.
 */
using System;

namespace jalneLio.Common.Domain.BO.DB
{
	public interface ILogicallyDeletableReadonly
	{
		bool IsDeleted { get; }
		DateTime? WhenDeleted { get; }
	}

	public interface ILogicallyDeletable : ILogicallyDeletableReadonly
	{
		new bool IsDeleted { get; set; }
		new DateTime? WhenDeleted { get; set; }
	}
}
