/*
 * Holds an account's identity fields and access scopes for both the DataContract serializer and
 * protobuf-net, and outside code can set them only through the constructors. Two views are derived
 * from AccessScope: the union of all site permissions and a lookup of scopes by organization. Each
 * is computed on first read and cached in a private field that neither serializer writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    [ProtoContract]
    public class DaldeZaAccessInfo
    {
        /// <summary>
        /// Protobuf tag 7. Tags identify members on the wire, so they must stay fixed even though
        /// the members are declared out of tag order.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)] public IList<AccessScopeInfo> AccessScope { get; private set; } = new List<AccessScopeInfo>();
        
        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public DaldeZaGlobalRoles GlobalRoles { get; private set; }
        [ProtoIgnore]
        private DaldeZaPermissions? globalSitePermissions;
        /// <summary>
        /// ORs the SitePermissions of every scope, starting from None, so an empty list gives None.
        /// Example: one scope with ViewReports and one with Guests give ViewReports | Guests.
        /// </summary>
        [ProtoIgnore]
        public DaldeZaPermissions GlobalSitePermissions => globalSitePermissions ??
                                                           (globalSitePermissions =
                                                               AccessScope.Aggregate(
                                                                   DaldeZaPermissions.None,
                                                                   (accum, curr) =>
                                                                       accum | curr.SitePermissions)).Value;

        [ProtoIgnore]
        private IReadOnlyDictionary<Guid, AccessScopeInfo> accessScopeByOrganizationIds;
        /// <summary>
        /// Skips scopes whose OrganizationId is Guid.Empty. ToDictionary throws ArgumentException
        /// if two remaining scopes share an OrganizationId, and since nothing is cached then, the
        /// exception recurs on each read.
        /// </summary>
        [ProtoIgnore]
        public IReadOnlyDictionary<Guid, AccessScopeInfo> AccessScopeByOrganizationIds =>
            accessScopeByOrganizationIds ?? (accessScopeByOrganizationIds =
                AccessScope.Where(x => x.OrganizationId != Guid.Empty).ToDictionary(x => x.OrganizationId));

        /// <summary>
        /// Private, so only serializers create an instance without arguments.
        /// </summary>
        private DaldeZaAccessInfo() { }

        public DaldeZaAccessInfo(
            Guid id, 
            string userName,
            string name, 
            string cultureName, 
            bool isDeleted,
            IList<AccessScopeInfo> accessScope,
            DaldeZaGlobalRoles globalRoles,
            int passwordVersion, 
            string twoFactorSecretCode
            )
        {
            Id = id;
            UserName = userName;
            Name = name;
            CultureName = cultureName;
            IsDeleted = isDeleted;
            // Keeps the caller's list itself, so this instance sees later changes to that list
            // only until a cached view has been built from it.
            AccessScope = accessScope;
            PasswordVersion = passwordVersion;
            GlobalRoles = globalRoles;
            TwoFactorSecretCode = twoFactorSecretCode;
        }

        /// <summary>
        /// Copies every other member from accessInfo and swaps in a new scope list, and accessInfo
        /// must not be null. The new instance computes its views from the new list.
        /// </summary>
        public DaldeZaAccessInfo(DaldeZaAccessInfo accessInfo, IList<AccessScopeInfo> accessScope) :
            this(accessInfo.Id, accessInfo.UserName, accessInfo.Name, accessInfo.CultureName,
                accessInfo.IsDeleted, accessScope, accessInfo.GlobalRoles, accessInfo.PasswordVersion, accessInfo.TwoFactorSecretCode)
        { }

        /// <summary>
        /// Acccount ID
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; private set; }
        /// <summary>
        /// Логин. Соответствует AspNet.IdentityUser.UserName
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string UserName { get; private set; }
        /// <summary>
        /// Имя или фамилия, желательно добавлять и то и то
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string Name { get; private set; }
        /// <summary>
        /// Имя культуры - eg. 'ru-RU'
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string CultureName { get; private set; }

        /// <summary>
        /// Удален или не удален
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public bool IsDeleted { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public int PasswordVersion { get; private set; }

        /// <summary>
        /// Tag 9. Unlike TwoFactorSecretCode on DaldeZaAccountInfo, this property has member
        /// attributes, so both serializers write it.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public string TwoFactorSecretCode { get; private set; }
    }
}
