/*
 * Transaction carrying an optional integer Count, null when absent.
 */
namespace jalneLio.Domain.BO.Transaction
{
	public interface IIntegerTransaction
	{
		int? Count { get; }
	}
}
