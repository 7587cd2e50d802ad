/*
 * Looks up wallets in an in-memory cache that CachingRepository keeps over an injected repository.
 * The cache is filled from the session before each lookup.
 */
using System.Collections.Generic;
using System.Linq;

using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;

using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class WalletRepository : CachingRepository<global::Quarimex.Pos.Domain.BO.Wallet>, IWalletRepository
    {
        public WalletRepository(IRepository<global::Quarimex.Pos.Domain.BO.Wallet> repository) : base(repository)
        {
        }

        public global::Quarimex.Pos.Domain.BO.Wallet TryGetByProgram(ISession session, Program program)
        {
            InitCache(session);
            // SingleOrDefault returns null when no cached wallet uses the program and throws if
            // two cached wallets share it.
            return CachedEntities.Values.SingleOrDefault(w => w.Program.Id == program.Id);
        }

        public List<global::Quarimex.Pos.Domain.BO.Wallet> TryGetActiveByProgramType(ISession session, ProgramType programType)
        {
            InitCache(session);
            // Both the wallet and its program must be active. When nothing matches, the result is
            // an empty list, not null.
            return CachedEntities.Values.Where(x => x.IsActive && x.Program.IsActive &&  x.Program.ProgramType==programType).ToList();
        }
    }
}
