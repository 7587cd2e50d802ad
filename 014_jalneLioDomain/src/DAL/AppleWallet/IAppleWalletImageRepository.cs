/*
 * Reads Apple Wallet images that belong to a program, either all of them or the one with a given
 * image type, through the caller's NHibernate session.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    public interface IAppleWalletImageRepository : IRepository<AppleWalletImage>
    {
        AppleWalletImage TryGetByProgramAndType(ISession session, AppleWalletProgram program, AppleWalletImageType imageType);
        IList<AppleWalletImage> GetAllByProgram(ISession session, AppleWalletProgram program);
    }
}
