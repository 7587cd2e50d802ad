/*
 * Abstract base for transactions not yet confirmed. Each subclass builds its confirmed Transaction
 * in GetConfirmed. OnCreated skips both the base hook and the exchange-state call.
 */
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public abstract class TransactionUnconfirmed: Transaction
    {
        public abstract Transaction GetConfirmed(Guest guest);

        public override void OnCreated(ISession session)
        {
           // skip creation calls from transactions base
        }

        protected TransactionUnconfirmed()
        {
        }
    }
}
