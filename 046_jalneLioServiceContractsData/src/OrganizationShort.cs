using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    ///  Сокращенная информация об организации
    /// </summary>
    [DataContract]
    public class OrganizationShort
    {
        /// <summary>
        /// The setters are private, so this constructor is the only way to fill the object outside
        /// deserialization.
        /// </summary>
        public OrganizationShort(Guid id, string name, string administratorEmail, string crmId)
        {
            // No argument is checked; null email and crmId are allowed, which matches IsRequired =
            // false on those members.
            Id = id;
            Name = name;
            AdministratorEmail = administratorEmail;
            CrmId = crmId;
        }

        /// <summary>
        /// ID организации
        /// </summary>
        [DataMember(IsRequired = true)] public Guid Id { get; private set; }

        /// <summary>
        /// Название организации
        /// </summary>
        [DataMember(IsRequired = true)] public string Name { get; private set; }

        /// <summary>
        /// Email администратора
        /// </summary>
        [DataMember(IsRequired = false)] public string AdministratorEmail { get; private set; }

        /// <summary>
        /// CRM ID организации
        /// </summary>
        [DataMember(IsRequired = false)] public string CrmId { get; private set; }
    }
}
