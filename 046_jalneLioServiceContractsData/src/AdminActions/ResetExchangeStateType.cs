/*
 * Flag values that combine; for example, 3 means ExportedState and ImportedState together, and
 * None is zero.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [Flags]
    [DataContract]
    public enum ResetExchangeStateType
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        ExportedState = 1,

        [EnumMember]
        ImportedState = 2,

        [EnumMember]
        TransactionsState = 4
    }
}
