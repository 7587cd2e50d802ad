/*
 * Declares lookups and bulk updates over Apple Wallet device records through the caller's
 * NHibernate session. Devices can be found by pass, device id, program, pass ids, company ids or
 * sli, or picked out for resending to the client.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    public interface IAppleWalletDeviceRepository :
        IRepository<AppleWalletDevice>
    {
        AppleWalletDevice TryGetByPassAndDeviceId(ISession session, AppleWalletPass pass, string deviceId);
        IList<AppleWalletDevice> GetAllDevicesByDeviceId(ISession session, string deviceId);
        IList<AppleWalletDevice> GetAllByProgram(ISession session, AppleWalletProgram program);
        IList<AppleWalletDevice> GetAllByPass(ISession session, AppleWalletPass pass);
        IList<AppleWalletDevice> GetForResendToClient(ISession session);
        /// <summary>
        /// The two IncludePass queries differ in their keys: pass ids are Guids, while company ids
        /// are shorts.
        /// </summary>
        IList<AppleWalletDevice> GetByPassIdsIncludePass(ISession session, ICollection<Guid> ids);
        IList<AppleWalletDevice> GetByCompanyIdsIncludePass(ISession session, ICollection<short> ids);
        /// <summary>
        /// This and the next method take a set of ids and return nothing, so no count of changed
        /// rows comes back.
        /// </summary>
        void UpdateRevisionAndResetNeedResendToClient(ISession session, IReadOnlyCollection<Guid> ids);
        void IncrementPushErrorsCounter(ISession session, IReadOnlyCollection<Guid> ids);
        IList<AppleWalletDevice> GetAllBySli(ISession session, Guid sli, string expiredPassTypeId);
    }
}
