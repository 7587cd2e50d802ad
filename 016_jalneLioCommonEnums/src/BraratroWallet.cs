/*
 * Data-contract enums for a wallet form: a flag mask of which form fields are required, and the
 * status of the wallet settings.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [Flags]
    [DataContract]
    public enum BraratroWalletFormRequiredFieldsMask
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        LastName = 1,
        [EnumMember]
        Sex = 2,
        [EnumMember]
        Birthday = 4,
        [EnumMember]
        Email = 8,
        /// <summary>
        /// All is 1 | 2 | 4 | 8 = 15; Default (0) requires none of the fields.
        /// </summary>
        [EnumMember]
        All = LastName | Sex | Birthday | Email
    }

    [DataContract]
    public enum BraratroWalletSettingsStatus
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        Old = 1,
        [EnumMember]
        Ready = 2,
        [EnumMember]
        Aborted = 3,
        [EnumMember]
        Error = 4,
        [EnumMember]
        Reserved1 = 5,
        [EnumMember]
        Reserved2 = 6,
        [EnumMember]
        Reserved3 = 7,
        [EnumMember]
        NotExist = 8,

        // Names used by jalneLio.Domain: how the form of the wallet settings was finished.
        Failed = Error,
        /// <summary>
        /// Failed is an alias of Error (4); values 9 to 11 carry no EnumMember attribute, so they
        /// stay outside the data contract.
        /// </summary>
        FinishedByRegistration = 9,
        FinishedByExternalId = 10,
        FinishedWithGiveUp = 11
    }
}
