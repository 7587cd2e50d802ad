/*
 * Enums that track moving a company's data from an exporter to an importer: the status of each
 * exported packet, the kind of export request, and the overall statuses of the export and of the
 * import. In each enum, the members with EnumMember form the data contract, and the names appended
 * after them, which lack that attribute, take higher numbers so they never collide with contract
 * values. Only the packet status and request type are also marked Serializable.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [Serializable]
    [DataContract]
    public enum CompanyExportPacketStatus
    {
        /// <summary>
        /// Sent is 0, so a packet status that was never set reads as Sent rather than NotDefined
        /// (11).
        /// </summary>
        [EnumMember]
        Sent = 0,
        [EnumMember]
        NotReceived = 1,
        [EnumMember]
        Received = 2,
        [EnumMember]
        SendFailed = 3,
        [EnumMember]
        Imported = 4,
        [EnumMember]
        ImportFailed = 5,
        [EnumMember]
        StatusRequested = 6,
        [EnumMember]
        FinalizationConfirmed = 7,
        [EnumMember]
        AllowanceConfirmed = 8,
        [EnumMember]
        Reserved = 9,
        [EnumMember]
        Reserved2 = 10,

        // Packet states as jalneLio.Domain tracks them.
        NotDefined = 11,
        AlreadyRegistered = 12,
        WaitingToBePulled = 13,
        Failed = 14,
        ToBeRepeated = 15,
        FinalizationCompleted = 16,
        AllowanceExportCompleted = 17
    }

    [Serializable]
    [DataContract]
    public enum CompanyExportRequestType
    {
        /// <summary>
        /// GeneralExport is 0, the value an unset request type takes.
        /// </summary>
        [EnumMember]
        GeneralExport = 0,
        [EnumMember]
        InitialExport = 1,
        [EnumMember]
        ImportStatusRequest = 2,
        [EnumMember]
        DataImportResult = 3,
        [EnumMember]
        ExportFinalization = 4,
        [EnumMember]
        AllowanceToComplete = 5,
        [EnumMember]
        Reserved = 6,
        [EnumMember]
        Reserved2 = 7
    }

    [DataContract]
    public enum CompanyExportStatus
    {
        /// <summary>
        /// Contract statuses run from New (0) to Reserved3 (18); the Domain stages start at 19.
        /// </summary>
        [EnumMember]
        New = 0,
        [EnumMember]
        InitialDataSent = 1,
        [EnumMember]
        Exporting = 2,
        [EnumMember]
        AllDataSent = 3,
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
        [EnumMember]
        InitialDataImportFailed = 10,
        [EnumMember]
        FailedOnFinalization = 11,
        [EnumMember]
        Paused = 12,
        /// <summary>
        /// Numbers do not follow the order of stages: Completed (6) sits below Failed (7) and
        /// Paused (12), and the allowance steps come at 13 and 14, so numeric ranges do not map to
        /// phases.
        /// </summary>
        [EnumMember]
        CompletedNeedSendAllowanceToImporter = 13,
        [EnumMember]
        CompletedAndAllowanceConfirmed = 14,
        [EnumMember]
        FailedAfterCompletion = 15,
        [EnumMember]
        Reserved = 16,
        [EnumMember]
        Reserved2 = 17,
        [EnumMember]
        Reserved3 = 18,

        // Stages of the export as jalneLio.Domain runs it: export, finalization, allowance; and the statuses reserved for other exporters.
        NotDefined = 19,
        InProgress = 20,
        InFinalization = 21,
        FinalizationCompleted = 22,
        FailedFinalization = 23,
        ReadyForAllowance = 24,
        InAllowance = 25,
        FailedAllowance = 26,
        AllowanceExportCompleted = 27,
        FailedExportFromOverseer = 28,
        Cancelled = 29,
        ReservedForIntegrator = 30,
        ReservedForRabbit = 31,
        ReservedForEvolutionDM = 32
    }

    [DataContract]
    public enum CompanyImportStatus
    {
        /// <summary>
        /// Values 3 and 4 are reserved between CompletionAllowanceConfirmed and
        /// FinalizationConfirmed; the Domain names continue from 10.
        /// </summary>
        [EnumMember]
        New = 0,
        [EnumMember]
        Importing = 1,
        [EnumMember]
        CompletionAllowanceConfirmed = 2,
        [EnumMember]
        Reserved = 3,
        [EnumMember]
        Reserved2 = 4,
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

        // Import states as jalneLio.Domain tracks them.
        InProgress = 10,
        Processed = 11,
        AllowanceConfirmed = 12
    }
}
