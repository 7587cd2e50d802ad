/*
 * Mutable serializable account record: id, time zone, login and display names, phone, culture,
 * global roles, activation and deletion flags, an external-application id and a password version.
 * The public constructor takes the first five values and defaults the rest. ToString prints user
 * name, phone and id.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public sealed class DaldeZaAccountInfo
    {
        /// <summary>
        /// A parameterless construction marks the account activated; every other member keeps its
        /// default value.
        /// </summary>
        protected DaldeZaAccountInfo()
        {
            IsActivated = true;
        }

        /// <summary>
        /// Optional parameters default roles to None, version to 0 and the four trailing strings to
        /// null, so new DaldeZaAccountInfo(id, tz, user, true, false) yields an account with no
        /// name, phone, culture or external id.
        /// </summary>
        public DaldeZaAccountInfo(
            Guid id, string timeZoneId, string userName, bool isActivated, bool isDeleted,
            DaldeZaGlobalRoles globalRoles = DaldeZaGlobalRoles.None, int passwordVersion = 0,            
            string name = null, string phone = null, 
            string cultureName = null, string idForExternalApplications = null)
        {
            Id = id;
            TimeZoneId = timeZoneId;
            UserName = userName;
            Name = name;
            Phone = phone;
            CultureName = cultureName;
            GlobalRoles = globalRoles;
            IsActivated = isActivated;
            IsDeleted = isDeleted;
            IdForExternalApplications = idForExternalApplications;
            PasswordVersion = passwordVersion;
        }

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public string TimeZoneId { get; set; }

        [DataMember(IsRequired = true)]
        public string UserName { get; set; }

        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Phone is the only member here without IsRequired, so serialized data may leave it out.
        /// </summary>
        [DataMember]
        public string Phone { get; set; }

        [DataMember(IsRequired = true)]
        public string CultureName { get; set; }

        [DataMember(IsRequired = true)]
        public DaldeZaGlobalRoles GlobalRoles { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActivated { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        [DataMember(IsRequired = true)]
        public string IdForExternalApplications { get; set; }

        [DataMember(IsRequired = true)]
        public int PasswordVersion { get; set; }

        public override string ToString()
        {
            return $"UserName:{UserName} Phone:{Phone} Id:{Id}";
        }
    }
}
