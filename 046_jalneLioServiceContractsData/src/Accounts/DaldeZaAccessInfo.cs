/*
 * Serializable snapshot of a user's access: identity, culture, global roles, deletion flag,
 * password version and a list of per-scope grants. Properties are set only through the
 * constructors or subclasses. GlobalSitePermissions folds every scope's SitePermissions into one
 * flag set on its first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using daldeZa.Common;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public class DaldeZaAccessInfo
    {
        /// <summary>
        /// Cache for GlobalSitePermissions, null until the first read; it is not a DataMember, so
        /// it is not serialized and is recomputed from AccessScope after deserialization.
        /// </summary>
        private DaldeZaPermissions? globalSitePermissions;

        [DataMember(IsRequired = true)]
        public Guid Id { get; protected set; }

        [DataMember(IsRequired = true)]
        public string UserName { get; protected set; }

        [DataMember(IsRequired = true)]
        public string Name { get; protected set; }

        [DataMember(IsRequired = true)]
        public string CultureName { get; protected set; }

        [DataMember(IsRequired = true)]
        public DaldeZaGlobalRoles GlobalRoles { get; protected set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; protected set; }

        [DataMember(IsRequired = true)]
        public IList<AccessScopeInfo> AccessScope { get; protected set; }

        [DataMember(IsRequired = true)]
        public int PasswordVersion { get; protected set; }

        /// <summary>
        /// Starts with an empty scope list so GlobalSitePermissions yields None instead of failing
        /// on a null list.
        /// </summary>
        protected DaldeZaAccessInfo()
        {
            AccessScope = Array.Empty<AccessScopeInfo>();
        }

        public DaldeZaAccessInfo(
            Guid id, string userName, string name, string cultureName, bool isDeleted,
            IList<AccessScopeInfo> accessScope, DaldeZaGlobalRoles globalRoles, int passwordVersion)
        {
            Id = id;
            UserName = userName;
            Name = name;
            CultureName = cultureName;
            IsDeleted = isDeleted;
            AccessScope = accessScope;
            PasswordVersion = passwordVersion;
            GlobalRoles = globalRoles;
        }

        public DaldeZaPermissions GlobalSitePermissions
        {
            get
            {
                // Computed once: later changes to the contents of the AccessScope list do not
                // update the cached value.
                if (globalSitePermissions == null)
                {
                    // Bitwise OR seeded with None; for example, scopes with flag values 1 and 4
                    // give 5, and an empty list gives None.
                    globalSitePermissions = AccessScope.Aggregate(
                        DaldeZaPermissions.None,
                        (accum, curr) => accum | curr.SitePermissions);
                }

                return globalSitePermissions.Value;
            }
        }
    }
}
