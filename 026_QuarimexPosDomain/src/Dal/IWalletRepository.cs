using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IWalletRepository : IRepository<Wallet>, IReadonlyRepository<Wallet>
    {
        /// <summary>
        /// A TryGet may find no wallet for the program.
        /// </summary>
        Wallet TryGetByProgram(ISession session, Program program);

        /// <summary>
        /// Only active wallets of the type. The list may be empty.
        /// </summary>
        List<Wallet> TryGetActiveByProgramType(ISession session, ProgramType programType);
    }
}
