/*
 * Contract that exposes a read-only long Revision number.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface IRevision
	{
		long Revision { get; }
	}
}
