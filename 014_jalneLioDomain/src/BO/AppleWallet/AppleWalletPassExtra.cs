/*
 * Persisted side record attached to one Apple Wallet pass, holding a free-form Notifications
 * string; the pass link is fixed at construction and AppleWalletPassId throws if that link is
 * null.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.AppleWallet
{
    public class AppleWalletPassExtra : BaseRevisionEntity, ICompanyExportEntity
    {
        protected AppleWalletPassExtra()
        {
        }

        // Constructors

        public AppleWalletPassExtra(AppleWalletPass appleWalletPass)
        {
            AppleWalletPass = appleWalletPass;
        }

        // Properties (DB)

        public virtual AppleWalletPass AppleWalletPass { get; protected set; }

        public virtual Guid AppleWalletPassId => AppleWalletPass.Id;

        public virtual string Notifications { get; set; }
    }
}
