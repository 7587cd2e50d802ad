/*
 * Holds the settings of a guest-change subscription: target Url, optional BatchUrl, name,
 * password, an event-type filter and a deletion flag. The subscription records the API client
 * login and the web login that created it, and it is stamped with the current time. It belongs to
 * an organization, with an optional network that MigrateToNetwork can set later. Computed members
 * marked as not existing in the database are skipped by company export.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using jalneLio.Domain.BO.Api;
    using DaldeZa;
    using Common;
    using Common.Domain;
    using Common.Domain.BO.DB;
    using DAL;
    using Common.Enums;

    /// <summary>
    /// Данные о подписке на изменение гостя
    /// </summary>
    public class GuestChangedSubscription : BaseRevisionEntity, IGuestChangedSubscription, IWalletBalanceChangedSubscription, IMigratableToNetworkEntity, IOrganizationAndNetworkLinkedToBothEntity, ICompanyExportEntity
    {
        #region Ctor

        protected GuestChangedSubscription()
        {
        }

        /// <summary>
        /// Delegates to the full constructor with a null BatchUrl.
        /// </summary>
        public GuestChangedSubscription(Organization organization, Network network, ApiClientLoginEntry creatorApi, DaldeZaLoginEntry creatorWeb, string url, string name, string subscriptionPassword) : this(organization, network, creatorApi, creatorWeb, url, null, name, subscriptionPassword)
        {
        }

        /// <summary>
        /// Stores every argument as given, without checks. CreatedOn is not passed in but read from
        /// SystemTime.NowOffset at construction.
        /// </summary>
        public GuestChangedSubscription(Organization organization, Network network, ApiClientLoginEntry creatorApi, DaldeZaLoginEntry creatorWeb, string url, string batchUrl, string name, string subscriptionPassword)
        {
            this.Organization = organization;
            this.Network = network;
            this.Creator = creatorApi;
            this.CreatorWeb = creatorWeb;
            this.Url = url;
            this.BatchUrl = batchUrl;
            this.Name = name;
            this.SubscriptionPassword = subscriptionPassword;
            this.CreatedOn = SystemTime.NowOffset;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Exported under the ApiClientLoginEntryId column name instead of the property name.
        /// </summary>
        [CompanyExportDbColumnName("ApiClientLoginEntryId")]
        public virtual ApiClientLoginEntry Creator { get; set; }

        public virtual Guid? CreatorId => this.Creator?.Id;

        /// <summary>
        /// Exported under the DaldeZaLoginEntryId column name.
        /// </summary>
        [CompanyExportDbColumnName("DaldeZaLoginEntryId")]
        public virtual DaldeZaLoginEntry CreatorWeb { get; set; }

        public virtual Guid? CreatorWebId => this.CreatorWeb?.Id;

        [CompanyExportIgnore("Not exists in db.")]
        public virtual string CreatorWebUserName => this.CreatorWeb?.UserName;

        public virtual string SubscriptionPassword { get; set; }

        public virtual string Url { get; set; }

        public virtual string BatchUrl { get; set; }

        /// <summary>
        /// This property and OrganizationId both read through Organization without a null check, so
        /// they need an organization, while the Network ids tolerate null.
        /// </summary>
        [CompanyExportIgnore("Not exists in db.")]
        public virtual short CompanyId => this.Organization.CompanyId;

        public virtual string Name { get; set; }

        /// <summary>
        /// Always Wallet for this type, whatever the other settings are.
        /// </summary>
        [CompanyExportIgnore("Not exists in db.")]
        public virtual SenderType TargetSenderType => SenderType.Wallet;

        public virtual DateTimeOffset CreatedOn { get; set; }

        #endregion

        #region OrganizationAndNetworkLinkedToBoth

        /// <inheritdoc />
        public virtual Organization Organization { get; set; }

        /// <inheritdoc />
        public virtual Guid OrganizationId => this.Organization.Id;

        /// <inheritdoc />
        [CompanyExportCanBeNull]
        public virtual Network Network { get; set; }

        /// <inheritdoc />
        public virtual Guid? NetworkId => this.Network?.Id;

        #endregion
        /// <summary>
        /// Отмечает подписку удалённой
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// Подписка будет срабатывать, только если тип события содержится в этом множестве
        /// </summary>
        public virtual GuestSubscriptionTypes SubscriptionTypes { get; set; }

        /// <summary>
        /// Only replaces Network and keeps Organization, unlike CounteragentLegalEntity, which
        /// clears its organization when migrating.
        /// </summary>
        public virtual void MigrateToNetwork(Network network)
        {
            this.Network = network;
        }
    }


}
