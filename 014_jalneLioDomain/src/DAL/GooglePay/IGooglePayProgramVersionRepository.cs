/*
 * Declares a lookup of a Google Wallet program version by its program, with the usual repository
 * contract.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.GooglePay;

using NHibernate;

namespace jalneLio.Domain.DAL.GooglePay
{
    public interface IGooglePayProgramVersionRepository : IRepository<GooglePayProgramVersion>
    {
        GooglePayProgramVersion TryGetByProgram(ISession session, GooglePayProgram program);
    }
}
