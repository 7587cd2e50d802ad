/*
 * Removable entity exposing a non-null delegate that resolves its Company on demand.
 */
using System;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO
{
	public interface IPhysicallyRemovable
	{
		[NotNull]
		Func<Company> GetCompanyFunc { get; }
	}
}
