/*
 * Kind of legal entity balance transaction; None is zero and the default.
 */
namespace jalneLio.Domain.BO.Transaction
{
	public enum LegalEntityBalanceTransactionType
	{
		None = 0,

		Operations = 1,

		DaldeZaUser = 2,

		Subscription = 3
	}
}
