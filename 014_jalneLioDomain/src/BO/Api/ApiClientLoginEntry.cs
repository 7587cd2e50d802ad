/*
 * Models an API client account on top of the shared login entry. Credentials go to the base class,
 * and this type adds a string key, licensing text, the owning organization, the application,
 * client type and state, and an optional company. The Application, Owner and Company id properties
 * come from those references and are null when the reference is null. IsDeleted and WhenDeleted
 * track logical deletion, and only POS clients can be moved to another company.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.ApplicationMarket;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.Api
{
    public class ApiClientLoginEntry : AbstractLoginEntry, ILogicallyDeletable, IBizUserOrApiClient, IOrganizationOptionallyLinkedEntity, IMigratableToCompanyEntity
    {
        public virtual string StringKey
        {
            get { return stringKey; }
            set { stringKey = value; }
        }

        public virtual string Comment
        {
            get { return comment; }
            set { comment = value; }
        }

        public virtual string Licenses
        {
            get { return licenses; }
            set { licenses = value; }
        }

        [CompanyExportReferenceById]
        public virtual Application Application { get; set; }

        public virtual Guid? ApplicationId { get => Application?.Id; }

        public virtual Organization Owner { get; set; }

        public virtual Guid? OwnerId { get => Owner?.Id; }

        public virtual bool IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }

        public virtual ApiClientType ApiClientType { get; set; }

        public virtual ApiClientState ApiClientState { get; set; }

        public virtual string BlockReason { get; set; }

        [CompanyExportCanBeNull]
        public virtual Company Company { get; set; }

        public virtual short? CompanyId { get => Company?.Id; }

        public virtual string DisplayName { get; set; }

        protected ApiClientLoginEntry()
        {
        }

        /// <summary>
        /// Validation runs after the base constructor has already received userName and
        /// passwordHash. A null or empty userName, a null passwordHash or stringKey, or a PosClient
        /// without a company each throw ArgumentNullException. comment, licenses, displayName,
        /// application and owner may be null.
        /// </summary>
        public ApiClientLoginEntry(string userName, string passwordHash, string stringKey, string comment, string licenses,
            Application application, Organization owner, ApiClientType apiClientType = ApiClientType.Client, Company company = null, string displayName = null) : base(userName, passwordHash)
        {
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }
            if (passwordHash == null)
            {
                throw new ArgumentNullException("passwordHash");
            }

            if (apiClientType == ApiClientType.PosClient && company == null)
            {
                throw new ArgumentNullException("company");
            }

            this.stringKey = stringKey ?? throw new ArgumentNullException("stringKey");
            this.comment = comment;
            this.licenses = licenses;
            DisplayName = displayName;

            Application = application;
            Owner = owner;
            ApiClientType = apiClientType;

            Company = company;
        }

        /// <summary>
        /// Only PosClient entries must have a company, so only they can be migrated. Every other
        /// client type throws InvalidOperationException and keeps its current company.
        /// </summary>
        public virtual void MigrateToCompany(Company newCompany)
        {
            if (ApiClientType == ApiClientType.PosClient)
            {
                Company = newCompany;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        private string stringKey;
        private string comment;
        private string licenses;
    }
}
