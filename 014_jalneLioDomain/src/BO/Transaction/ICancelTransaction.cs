/*
 * Cancelling transaction exposing its parent; T is covariant through out.
 */
namespace jalneLio.Domain.BO.Transaction
{
	public interface ICancelTransaction<out T>
	{
		T ParentTransaction { get; }
	}
}
