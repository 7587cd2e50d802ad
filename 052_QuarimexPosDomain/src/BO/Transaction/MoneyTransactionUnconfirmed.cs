/*
 * Abstract unconfirmed transaction that adds a money Sum for subclasses to carry into their
 * confirmed form.
 */
namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class MoneyTransactionUnconfirmed: TransactionUnconfirmed
    {
        public virtual decimal Sum
        {
            get;
            set;
        }

        protected MoneyTransactionUnconfirmed()
        {
        }
    }
}
