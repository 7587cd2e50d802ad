/*
 * Tracks, for one company, the required-field mask of a wallet registration form and how its
 * settings were finished. They are finished either by an external id or by a registration pair of
 * UocId and UserDomainUrl. SetError and SetStatusFinished move Status between Failed and the
 * finished states, and most setters refresh WhenUpdatedUtc. Errors are counted until the limit is
 * passed, and then the record gives up.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.AppleWallet
{
    public class BraratroWalletFormSettings : BaseRevisionEntity, IMigratableToCompanyEntity, IMigratableToNetwork, ICompanyIdLinkedEntity
    {
        /// <summary>
        /// Lists the two successful finished states and leaves out FinishedWithGiveUp.
        /// </summary>
        public static readonly BraratroWalletSettingsStatus[] FinishedStatuses = { BraratroWalletSettingsStatus.FinishedByExternalId, BraratroWalletSettingsStatus.FinishedByRegistration };
        /// <summary>
        /// SetError gives up only when the count is greater than this value, so the 31st error sets
        /// FinishedWithGiveUp and the 30th does not.
        /// </summary>
        public const int MaxErrorsLimit = 30;

        [UsedImplicitly]
        protected BraratroWalletFormSettings()
        {
        }

        /// <summary>
        /// company must be non-null because its Id is copied. Status keeps its default value here.
        /// </summary>
        public BraratroWalletFormSettings( Company company )
        {
            Company = company;
            CompanyId = company.Id;
            WhenUpdatedUtc = SystemTime.UtcNow;
        }

        /// <summary>
        /// A null, empty or whitespace externalId throws ArgumentException. Otherwise the record
        /// starts finished by external id.
        /// </summary>
        public BraratroWalletFormSettings( Company company, BraratroWalletFormRequiredFieldsMask formRequiredFieldsMask, string externalId ) : this( company )
        {
            if ( string.IsNullOrWhiteSpace( externalId ) )
            {
                throw new ArgumentException( "ExternalId should be defined.", nameof( externalId ) );
            }

            FormRequiredFieldsMask = formRequiredFieldsMask;
            ExternalId = externalId;
            Status = BraratroWalletSettingsStatus.FinishedByExternalId;
        }

        /// <summary>
        /// Guid.Empty or a blank url throws ArgumentException. Both values are needed for the
        /// registration status.
        /// </summary>
        public BraratroWalletFormSettings(Company company, BraratroWalletFormRequiredFieldsMask formRequiredFieldsMask, Guid uocId, string userDomainUrl ) : this( company )
        {
            if ( uocId == Guid.Empty )
            {
                throw new ArgumentException( "UocId should be defined.", nameof( uocId ) );
            }

            if ( string.IsNullOrWhiteSpace( userDomainUrl ) )
            {
                throw new ArgumentException( "User domain url should be defined.", nameof( userDomainUrl ) );
            }

            FormRequiredFieldsMask = formRequiredFieldsMask;
            UocId = uocId;
            UserDomainUrl = userDomainUrl;
            Status = BraratroWalletSettingsStatus.FinishedByRegistration;
        }

        public virtual Company Company { get; protected set; }

        public virtual short CompanyId { get; protected set; }

        public virtual BraratroWalletFormRequiredFieldsMask FormRequiredFieldsMask { get; protected set; }

        public virtual Guid? UocId { get; protected set; }

        [CompanyExportIgnore( "ExternalId based links are will be broken after company migration." )]
        public virtual string ExternalId { get; protected set; }

        public virtual string UserDomainUrl { get; protected set; }

        public virtual BraratroWalletSettingsStatus Status { get; protected set; }

        public virtual DateTime? WhenUpdatedUtc { get; protected set; }

        public virtual DateTime? LastErrorDateUtc { get; protected set; }

        public virtual string ErrorMessage { get; protected set; }

        public virtual int ErrorsCount { get; protected set; }

        [CompanyExportIgnore]
        public virtual bool IsSettingsUpdateRequired { get => !UocId.HasValue || UserDomainUrl == null; }

        public virtual void UpdateFormRequiredFieldsMask( BraratroWalletFormRequiredFieldsMask mask )
        {
            FormRequiredFieldsMask = mask;
            WhenUpdatedUtc = SystemTime.UtcNow;
        }

        /// <summary>
        /// The Set methods change one value and the timestamp but leave Status unchanged.
        /// SetStatusFinished recomputes Status.
        /// </summary>
        public virtual void SetUocId( Guid uocId )
        {
            UocId = uocId;
            WhenUpdatedUtc = SystemTime.UtcNow;
        }

        public virtual void SetUserDomainUrl( string userDomainUrl )
        {
            UserDomainUrl = userDomainUrl;
            WhenUpdatedUtc = SystemTime.UtcNow;
        }

        public virtual void SetExternalId( string externalId )
        {
            ExternalId = externalId;
            WhenUpdatedUtc = SystemTime.UtcNow;
        }

        /// <summary>
        /// ExternalId is cleared before the status is recomputed, so the result depends only on the
        /// new pair. A non-null url gives FinishedByRegistration, and a null url gives
        /// FinishedWithGiveUp.
        /// </summary>
        public virtual void UpdateRegistrationLinkSettings( Guid uocId, string userDomainUrl )
        {
            UocId = uocId;
            UserDomainUrl = userDomainUrl;
            ExternalId = null;
            SetStatusFinished();
        }

        /// <summary>
        /// Example: with ErrorsCount at 30, a call raises it to 31, which is over the limit of 30,
        /// so the status becomes FinishedWithGiveUp. From 29 it would become 30 and stay Failed.
        /// WhenUpdatedUtc is not changed.
        /// </summary>
        public virtual void SetError( string errorMessage )
        {
            ErrorMessage =  errorMessage;
            LastErrorDateUtc = SystemTime.UtcNow;
            ErrorsCount = ErrorsCount + 1;
            Status = ErrorsCount > MaxErrorsLimit ? BraratroWalletSettingsStatus.FinishedWithGiveUp : BraratroWalletSettingsStatus.Failed;
        }

        /// <summary>
        /// Registration values take priority over ExternalId, and both success paths reset
        /// ErrorsCount. When neither is present the status becomes FinishedWithGiveUp, and the
        /// count and timestamp are left as they were.
        /// </summary>
        public virtual void SetStatusFinished()
        {
            if ( UocId.HasValue && UserDomainUrl != null )
            {
                Status = BraratroWalletSettingsStatus.FinishedByRegistration;
                ErrorsCount = 0;
                WhenUpdatedUtc = SystemTime.UtcNow;
            }
            else if ( ExternalId != null )
            {
                Status = BraratroWalletSettingsStatus.FinishedByExternalId;
                ErrorsCount = 0;
                WhenUpdatedUtc = SystemTime.UtcNow;
            }
            else
            {
                Status = BraratroWalletSettingsStatus.FinishedWithGiveUp;
            }
        }

        public virtual void MigrateToCompany( Company company )
        {
            Company = company;
            CompanyId = company.Id;
        }

        /// <summary>
        /// Moves the record to the company that owns the network.
        /// </summary>
        public virtual void MigrateToNetwork( Network network )
        {
            MigrateToCompany( network.Company );
        }
    }
}
