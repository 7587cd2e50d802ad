using System;

namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// A request bound to one order: the POS locks the order while it runs and drops the order's
	/// cached responses by OrderId.
	/// </summary>
	public interface IOrderDependentPosCacheRequest
	{
		Guid OrderId { get; }
	}
}
