/*
 * Immutable guest details, set once in the constructor, with no data contract attributes.
 */
using System;
using jalneLio.Common.Enums;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;

namespace Quarimex.Server.Contracts.Data
{
    public class GuestInfo
    {
        /// <summary>
        /// Stores each value as given; no argument is checked for null.
        /// </summary>
        public GuestInfo(string name, string lastName, Sex sex, DateTime? birhday, SourceOfChange registrationSource)
        {
            Name = name;
            LastName = lastName;
            Sex = sex;
            Birhday = birhday;
            RegistrationSource = registrationSource;
        }

        public string Name { get; }

        public string LastName { get; }

        public Sex Sex { get; }

        public DateTime? Birhday { get; }

        /// <summary>
        /// Records which source the registration came from.
        /// </summary>
        public SourceOfChange RegistrationSource { get; }
    }
}
