/*
 * Shared customer contract for Customer and HttpCustomer, holding identity, names, phones,
 * addresses, culture, contact details and legal-entity details. The parameterless constructor sets
 * both collections to empty arrays, and the phone constructor chains to it. The full constructor
 * assigns every value as passed, so null arrays stay null there. The birthday travels only as a
 * dd.MM.yyyy string; BirthdayString reads and writes the typed Birthday, so the two can never
 * disagree.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public abstract class BaseCustomer
    {
        /// <summary>
        /// Empty arrays let callers enumerate Addresses and AdditionalPhones on a customer built
        /// this way without checking for null.
        /// </summary>
        protected BaseCustomer()
        {
            Addresses = Array.Empty<CustomerAddress>();
            AdditionalPhones = Array.Empty<CustomerPhone>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the collections are empty arrays rather
        /// than null.
        /// </summary>
        protected BaseCustomer(string phone)
            : this()
        {
            Phone = phone;
        }

        /// <summary>
        /// Copies each argument straight into its property with no validation. It does not
        /// substitute empty arrays, so a null additionalPhones or addresses stays null.
        /// </summary>
        protected BaseCustomer(Guid? id, Guid? externalId, string name, string surName, string nick, string comment,
            string phone, CustomerPhone[] additionalPhones, CustomerAddress[] addresses, string cultureName,
            DateTime? birthday, string email, string middleName, bool? shouldReceivePromoActionsInfo,
            CustomerOrganizationDetailsInfoDto counteragentInfo)
        {
            Id = id;
            ExternalId = externalId;
            Name = name;
            SurName = surName;
            Nick = nick;
            Comment = comment;
            Phone = phone;
            AdditionalPhones = additionalPhones;
            Addresses = addresses;
            CultureName = cultureName;
            Birthday = birthday;
            Email = email;
            MiddleName = middleName;
            ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
            CounteragentInfo = counteragentInfo;
        }

        [DataMember(Name = "id", IsRequired = false)]
        public Guid? Id { get; set; }

        [DataMember(Name = "externalId", IsRequired = false)]
        public Guid? ExternalId { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "surName", IsRequired = false)]
        public string SurName { get; set; }

        [DataMember(Name = "nick", IsRequired = false)]
        public string Nick { get; set; }

        [DataMember(Name = "comment", IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Unlike name, this member sets no IsRequired, so it falls back to the default of not
        /// required.
        /// </summary>
        [DataMember(Name = "phone")]
        public string Phone { get; set; }

        [DataMember(Name = "additionalPhones", IsRequired = false)]
        public CustomerPhone[] AdditionalPhones { get; set; }

        [DataMember(Name = "addresses", IsRequired = false)]
        public CustomerAddress[] Addresses { get; set; }

        [DataMember(Name = "cultureName", IsRequired = false)]
        public string CultureName { get; set; }

        /// <summary>
        /// Дата рождения в формате dd.MM.yyyy
        /// </summary>
        [DataMember(Name = "birthday", IsRequired = false)]
        public string BirthdayString
        {
            // Uses the invariant culture so the text is the same on every machine; no birthday
            // gives null, and 1 March 1990 gives 01.03.1990.
            get
            {
                return Birthday == null
                    ? null
                    : Birthday.Value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            }
            // Parsing is exact, so only dd.MM.yyyy is accepted: 01.03.1990 parses, while 1.3.1990,
            // 1990-03-01 or an empty string throw FormatException. Null clears Birthday.
            set => Birthday = value == null
                ? (DateTime?) null
                : DateTime.ParseExact(value, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Kept off the wire; its serialized form is BirthdayString, which reads and writes this
        /// property.
        /// </summary>
        [IgnoreDataMember]
        public DateTime? Birthday { get; set; }

        [DataMember(Name = "email", IsRequired = false)]
        public string Email { get; set; }

        /// <summary>
        /// Отчество
        /// </summary>
        [DataMember(Name = "middleName", IsRequired = false)]
        public string MiddleName { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays null and is distinct from an explicit false.
        /// </summary>
        [DataMember(Name = "shouldReceivePromoActionsInfo", IsRequired = false)]
        public bool? ShouldReceivePromoActionsInfo { get; set; }

        /// <summary>
        /// Реквизиты юр. лица
        /// </summary>
        [DataMember(Name = "counteragentInfo")]
        public CustomerOrganizationDetailsInfoDto CounteragentInfo { get; set; }
    }
}
