/*
 * Persisted Apple Wallet pass for one magnet card within a program, plus the bookkeeping that
 * decides when the pass has changed. TryUpdateHashesAndRevision compares a new guest-data hash and
 * an optional minimum revision against the stored ones. When something differs, it stamps
 * LastModified in UTC and raises PushDataReadRevision, either to the requested minimum or to a
 * fresh value from RevisionGenerator. Its boolean result tells the caller whether the pass
 * changed. WhenCreated is taken from SystemTime at construction.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.BO.DB.RevisionGenerator;
using jalneLio.Common.Logging;
namespace jalneLio.Domain.BO.AppleWallet
{
    public class AppleWalletPass : BaseRevisionEntity, ICompanyExportEntity
    {
        private static readonly ILog Log = DaldeZaLogManager.GetAppleWalletLogger();

        protected AppleWalletPass()
        {
        }

        // Constructors

        public AppleWalletPass(AppleWalletProgram appleWalletProgram, string serialNumber, string passTypeId, MagnetCard magnetCard)
        {
            AppleWalletProgram = appleWalletProgram;
            SerialNumber = serialNumber;
            PassTypeId = passTypeId;
            MagnetCard = magnetCard;
            WhenCreated = SystemTime.Now;
        }

        // Properties (DB)

        public virtual AppleWalletProgram AppleWalletProgram { get; set; }

        public virtual Guid AppleWalletProgramId => AppleWalletProgram.Id;

        public virtual string SerialNumber { get; protected set; }

        public virtual string PassTypeId { get; protected set; }

        public virtual MagnetCard MagnetCard { get; protected set; }

        public virtual Guid MagnetCardId => MagnetCard.Id;

        public virtual DateTime WhenCreated { get; set; }

        public virtual DateTimeOffset? LastModified { get; protected set; }

        // Properties (system)

        [CompanyExportIgnore]
        public virtual long PushDataReadRevision { get; protected set; }

        [CompanyExportIgnore]
        public virtual int GuestDataHash { get; set; }

        // Methods

        private void UpdateLastModified()
        {
            var now = SystemTime.NowOffset.ToUniversalTime();
            // A clock that has not moved forward is only logged; LastModified is still
            // overwritten, so it can step backwards.
            if (LastModified.HasValue && now <= LastModified.Value)
            {
                Log.Warn($"{nameof(now)} less than current {nameof(LastModified)}: {now:s} <= {LastModified.Value:s}");
            }
            LastModified = now;
        }

        public virtual bool TryUpdateHashesAndRevision(
            int guestDataHash,
            long? minNewPushDataReadRevision)
        {
            // First update ever: there is no previous hash to compare with, so the pass is always
            // treated as changed.
            if (!LastModified.HasValue)
            {
                GuestDataHash = guestDataHash;
                UpdateLastModified();
                UpdatePushDataRevision();
                return true;
            }

            if (GuestDataHash == guestDataHash)
            {
                // Same data and no higher revision requested, e.g. stored 10 with a minimum of 8
                // or none, leaves everything untouched. A minimum of 12 instead lifts the revision
                // to 12.
                if (!minNewPushDataReadRevision.HasValue || minNewPushDataReadRevision.Value <= PushDataReadRevision)
                {
                    return false;
                }

                PushDataReadRevision = minNewPushDataReadRevision.Value;
                UpdateLastModified();
                return true;
            }

            // Changed data takes a generator revision and ignores minNewPushDataReadRevision
            // entirely.
            GuestDataHash = guestDataHash;

            UpdateLastModified();
            UpdatePushDataRevision();

            return true;
        }

        /// <summary>
        /// Когда нужно обновить устройство, считывается изменение с push`a 
        /// и на его основе обновляем карту.Поэтому мы выдаем новую ревизию
        /// </summary>
        private void UpdatePushDataRevision()
        {
            PushDataReadRevision = RevisionGenerator.GetOrInitRevisionIgnoringCache();
        }
    }
}
