/*
 * Entity contract that also exposes a read-only long AutoId.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface IAutoIdEntity : IEntity
	{
		long AutoId { get; }
	}
}
