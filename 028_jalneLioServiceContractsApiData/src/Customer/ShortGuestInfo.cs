/*
 * Flat guest summary in which every member is required on the wire, and all dates except the
 * birthday travel as plain strings.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Api.Data.Customer
{
    [DataContract]
    public class ShortGuestInfo
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "surname", IsRequired = true)]
        public string Surname { get; set; }

        [DataMember(Name = "email", IsRequired = true)]
        public string Email { get; set; }

        /// <summary>
        /// Only this string form is serialized, because Birthday is ignored, so both directions use
        /// the fixed dd.MM.yyyy invariant format.
        /// </summary>
        [DataMember(Name = "birthday", IsRequired = true)]
        public string BirthdayString
        {
            // A null Birthday serializes as null rather than a formatted string.
            get => Birthday?.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

            // A null string clears Birthday; otherwise ParseExact needs exactly dd.MM.yyyy, so
            // 15.01.2000 becomes 15 January 2000, while 2000-01-15 throws FormatException during
            // deserialization.
            set => Birthday =
                value == null
                ? (DateTime?)null
                : DateTime.ParseExact(value, "dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        [IgnoreDataMember]
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// These date strings are virtual, so derived types can change how they are produced or
        /// stored.
        /// </summary>
        [DataMember(Name = "whenCreated", IsRequired = true)]
        public virtual string WhenCreated { get; set; }

        [DataMember(Name = "lastVisitDate", IsRequired = true)]
        public virtual string LastVisitDate { get; set; }

        [DataMember(Name = "registeredDate", IsRequired = true)]
        public virtual string RegisteredDate { get; set; }

        [DataMember(Name = "firstOrderDate", IsRequired = true)]
        public virtual string FirstOrderDate { get; set; }

        [DataMember(Name = "phone", IsRequired = true)]
        public string Phone { get; set; }

        [DataMember(Name = "sex", IsRequired = true)]
        public JalneLioUserSex Sex { get; set; }

        [DataMember(Name = "comment", IsRequired = true)]
        public string Comment { get; set; }

        [DataMember(Name = "anonymized", IsRequired = true)]
        public bool Anonymized { get; set; }
    }
}
