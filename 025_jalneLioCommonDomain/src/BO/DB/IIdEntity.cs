/*
 * Covariant contract that exposes a read-only Id of type T.
 */
namespace jalneLio.Common.Domain.BO.DB
{
	public interface IIdEntity<out T>
	{
		T Id { get; }
	}
}
