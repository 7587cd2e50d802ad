/*
 * Guest profile that is set once through the constructor, with getter-only properties and no
 * data-contract attributes.
 */
using System;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data
{
    public class GuestInfo
    {
        /// <summary>
        /// Arguments are stored exactly as given, with no checks, so null names or a null birthday
        /// pass through unchanged.
        /// </summary>
        public GuestInfo(string name, string lastName, Sex sex, DateTime? birthday, SourceOfChange registrationSource)
        {
            Name = name;
            LastName = lastName;
            Sex = sex;
            Birthday = birthday;
            RegistrationSource = registrationSource;
        }
        public string Name { get; }
        public string LastName { get; }
        public Sex Sex { get; }
        public DateTime? Birthday { get; }
        public SourceOfChange RegistrationSource { get; }
    }
}
