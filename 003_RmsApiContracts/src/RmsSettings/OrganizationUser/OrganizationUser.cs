/*
 * User entry from a settings response. Only Id and ExternalRevision are public. Names, phones,
 * email, code, PIN code, note, main role, role list and deleted flag are private data members:
 * they are serialized and deserialized with the contract, but other code cannot reach them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings.OrganizationUser
{
    [DataContract]
    public sealed class OrganizationUser
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "firstName", IsRequired = false)]
        private string FirstName { get; set; }

        [DataMember(Name = "middleName", IsRequired = false)]
        private string MiddleName { get; set; }

        [DataMember(Name = "lastName", IsRequired = false)]
        private string LastName { get; set; }

        [DataMember(Name = "displayName", IsRequired = false)]
        private string DisplayName { get; set; }

        [DataMember(Name = "phone", IsRequired = false)]
        private string Phone { get; set; }

        [DataMember(Name = "cellPhone", IsRequired = false)]
        private string CellPhone { get; set; }

        [DataMember(Name = "email", IsRequired = false)]
        private string Email { get; set; }

        /// <summary>
        /// Внешний код
        /// </summary>
        [DataMember(Name = "code", IsRequired = false)]
        private string Code { get; set; }

        [DataMember(Name = "pinCode", IsRequired = false)]
        private string PinCode { get; set; }

        [DataMember(Name = "note", IsRequired = false)]
        private string Note { get; set; }

        /// <summary>
        /// Reuses OrganizationRole, so a main role carries the same members as an entry in a roles
        /// response.
        /// </summary>
        [DataMember(Name = "mainRole", IsRequired = false)]
        private OrganizationRole MainRole { get; set; }

        /// <summary>
        /// A List rather than an array, unlike the array members of the response wrappers.
        /// </summary>
        [DataMember(Name = "roles", IsRequired = false)]
        private List<OrganizationRole> Roles { get; set; }

        /// <summary>
        /// Private here, while OrganizationRole and PaymentType expose their deleted flags
        /// publicly.
        /// </summary>
        [DataMember(Name = "deleted", IsRequired = false)]
        private bool IsDeleted { get; set; }

        /// <summary>
        /// Версия последнего изменения в braratroBack. Достаётся из поля HistoryId.
        /// </summary>
        [DataMember(Name = "externalRevision", IsRequired = false)]
        public long? ExternalRevision { get; set; }
    }
}
