/*
 * Persisted record tying one device identifier and its push token to an Apple Wallet pass and a
 * device type. The push token, the resend flag and the error counter stay publicly settable, while
 * the identifier, pass and device type are fixed at construction. Company ownership is resolved
 * lazily by walking from the pass to its program to the company.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.AppleWallet
{
    public class AppleWalletDevice : BaseRevisionEntity, ICompanyExportEntity, IPhysicallyRemovable
    {
        protected AppleWalletDevice()
        {
        }

        // Constructors

        public AppleWalletDevice(string deviceId, string pushToken, AppleWalletPass appleWalletPass, DeviceType deviceType)
        {
            DeviceId = deviceId;
            PushToken = pushToken;
            AppleWalletPass = appleWalletPass;
            DeviceType = deviceType;
        }

        // Properties (DB)

        public virtual string DeviceId { get; protected set; }

        public virtual string PushToken { get; set; }

        [CompanyExportIgnore]
        public virtual bool? NeedResendToClient { get; set; }

        [CompanyExportIgnore]
        public virtual int ResendErrorsCount { get; set; }

        public virtual AppleWalletPass AppleWalletPass { get; protected set; }

        public virtual DeviceType DeviceType { get; protected set; }

        // Properties (readonly)

        [CompanyExportIgnore]
        public virtual Func<Company> GetCompanyFunc
        {
            get
            {
                // The chain is evaluated only when the returned delegate is invoked, so a missing
                // pass or program fails at that call, not when the getter is read.
                Func<Company> func = () => AppleWalletPass.AppleWalletProgram.Company;
                return func;
            }
        }
    }
}
