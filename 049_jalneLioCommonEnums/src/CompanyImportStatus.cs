/*
 * Data-contract states of a company import. Values 4 to 9 share numbers and names with
 * CompanyExportStatus, and 3 has no member here, so the values are not contiguous.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum CompanyImportStatus
    {
        [EnumMember]
        New = 0,

        [EnumMember]
        Importing = 1,

        [EnumMember]
        Reserved = 2,

        /// <summary>
        /// Все данные получены.
        /// </summary>
        [EnumMember]
        Finalization = 4,

        [EnumMember]
        FinalizationConfirmed = 5,

        [EnumMember]
        Completed = 6,

        [EnumMember]
        Failed = 7,

        [EnumMember]
        ManuallyCancelled = 8,

        [EnumMember]
        Aborted = 9,
    }
}
