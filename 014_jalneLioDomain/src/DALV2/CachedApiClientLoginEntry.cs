/*
 * Holds a read-only snapshot of an ApiClientLoginEntry row. The static Projection selects the
 * entry's own columns plus the ids of its Application, Company and Owner, each under an alias
 * named after a property of this class. Setters are private and the constructor is protected, so
 * outside code cannot build or change an instance. IsLoginLicensesAvailable answers from the
 * Licenses text alone whether the login shares any module with a given set of company licenses.
 */
namespace jalneLio.Domain.DALV2
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using jalneLio.Common;
	using jalneLio.Common.Domain.BO.DB;
	using jalneLio.Common.Enums;
	using jalneLio.Common.Hibernate;
	using jalneLio.Domain.BO;
	using jalneLio.Domain.BO.Api;
	using jalneLio.Domain.BO.Licensing;
	using jalneLio.Domain.DAL;

	using NHibernate.Criterion;

	using static jalneLio.Common.Hibernate.NHibernateExtensions;

    public class CachedApiClientLoginEntry : DeletableCachedEntity<ApiClientLoginEntry>, IApiClientLoginEntry
    {
        /// <summary>
        /// Hides the base class's Projection with this type's column list. Related entities are
        /// read as their Id only, so ApplicationId, CompanyId and OwnerId hold keys, not loaded
        /// objects. Each alias is a nameof on ApiClientLoginEntry that equals a property name here,
        /// so names on the two classes have to stay aligned.
        /// </summary>
        public new static readonly IProjection Projection = 
            CachingProjectionList.Create()
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Id), nameof(ApiClientLoginEntry.Id))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.IsDeleted), nameof(ApiClientLoginEntry.IsDeleted))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.ApiClientState), nameof(ApiClientLoginEntry.ApiClientState))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.ApiClientType), nameof(ApiClientLoginEntry.ApiClientType))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Application.Id), nameof(ApiClientLoginEntry.ApplicationId))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.BlockReason), nameof(ApiClientLoginEntry.BlockReason))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Comment), nameof(ApiClientLoginEntry.Comment))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Company.Id), nameof(ApiClientLoginEntry.CompanyId))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.DisplayName), nameof(ApiClientLoginEntry.DisplayName))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Licenses), nameof(ApiClientLoginEntry.Licenses))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Owner.Id), nameof(ApiClientLoginEntry.OwnerId))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.PasswordHash), nameof(ApiClientLoginEntry.PasswordHash))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.Revision), nameof(ApiClientLoginEntry.Revision))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.StringKey), nameof(ApiClientLoginEntry.StringKey))
                .Add(Projections.Property<ApiClientLoginEntry>(x => x.UserName), nameof(ApiClientLoginEntry.UserName));

        /// <summary>
        /// Protected and empty, so instances cannot be created with new from outside this class
        /// hierarchy.
        /// </summary>
        protected CachedApiClientLoginEntry()
        {
        }

        #region  Fields  

        public ApiClientState ApiClientState { get; private set; }


        public ApiClientType ApiClientType { get; private set; }

        public Guid? ApplicationId { get; private set; }

        public string BlockReason { get; private set; }

        public string Comment { get; private set; }

        public short? CompanyId { get; private set; }

        public string DisplayName { get; private set; }

        public string Licenses { get; private set; }

        public Guid? OwnerId { get; private set; }

        public string PasswordHash { get; private set; }

        public long Revision { get; private set; }

        public string StringKey { get; private set; }

        public string UserName { get; private set; }
        #endregion

        /// <summary>
        /// Returns false for a null, empty or whitespace Licenses before companyLicenses is read.
        /// Otherwise Licenses is split on StringExtensions.SeparatorsComma with empty pieces
        /// dropped. Each company license's ModuleId is turned into a string and compared to the
        /// pieces by exact string equality, and one shared value is enough. Example: pieces "3" and
        /// "7" with module ids 7 and 9 give true, while module id 5 alone gives false. An empty
        /// companyLicenses always gives false.
        /// </summary>
        public bool IsLoginLicensesAvailable(IEnumerable<License> companyLicenses)
        {
            if (string.IsNullOrWhiteSpace(this.Licenses))
            {
                return false;
            }

            var loginApiLicenses = this.Licenses.Split(StringExtensions.SeparatorsComma, StringSplitOptions.RemoveEmptyEntries);
            return companyLicenses.Select(x => x.ModuleId.ToString()).Intersect(loginApiLicenses).Any();
        }
    }
}
