/*
 * Caches ExceptionRule entities through the generic DAL base, using Repositories.ExceptionRule. It
 * has no extra index, so Reindex only runs ReindexCustom.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Exceptions;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class ExceptionRuleDAL : DAL<CachedExceptionRule, ExceptionRule>
    {
        internal ExceptionRuleDAL(ISessionManager sessionManager,
                                  ICacheConsistencyManager<ExceptionRule, CachedExceptionRule> consistencyManager)
            : base(sessionManager, Repositories.ExceptionRule, consistencyManager)
        { }

        protected override void Reindex() => ReindexCustom();
    }
}
