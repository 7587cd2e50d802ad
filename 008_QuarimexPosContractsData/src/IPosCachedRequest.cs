using System;

namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// A request whose response the POS keeps for a while under RequestId, so a till that resends
	/// the same request gets the same answer.
	/// </summary>
	public interface IPosCachedRequest
	{
		Guid RequestId { get; }
	}
}
