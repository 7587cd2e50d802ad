/*
 * Looks up wallets in the per-session cache of the wrapped repository instead of querying the
 * table.
 */
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate
{
    /// <summary>Репозиторий кошельков</summary>
    public class WalletRepository : CachingRepository<Wallet>, IWalletRepository
    {
        public WalletRepository(IRepository<Wallet> repository)
            : base(repository)
        {
        }

        public Wallet TryGetByProgram(ISession session, Program program)
        {
            // Null when no wallet has this program; two wallets sharing a program make
            // SingleOrDefault throw.
            return GetCache(session).Values.SingleOrDefault(w => w.Program.Id == program.Id);
        }

        public List<Wallet> TryGetActiveByProgramType(ISession session, ProgramType programType)
        {
            // A wallet counts only if both it and its program are active.
            return GetCache(session).Values.Where(x => x.IsActive && x.Program.IsActive && x.Program.ProgramType == programType).ToList();
        }
    }
}
