using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Zero is the default, so an operation with no source set reads as Unknown.
    /// </summary>
    [DataContract(Name = "sourceOfChange")]
    public enum SourceOfChange
    {
        /// <summary>
        /// По умолчанию, для всех случаев не указанных явно.
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// Источник операции - POS.
        /// </summary>
        [EnumMember]
        POS = 1,

        /// <summary>
        /// Источник операции - API.
        /// </summary>
        [EnumMember]
        API = 2,

        /// <summary>
        /// Источник операции - UI.
        /// </summary>
        [EnumMember]
        UI = 3,

        /// <summary>
        /// Источник операции - Импорт из файла.
        /// </summary>
        [EnumMember]
        FileImport = 4,

        /// <summary>
        /// Источник операции - RMS обмен.
        /// </summary>
        [EnumMember]
        RmsExchange = 5,

        // Names used by jalneLio.Domain; MigrationTool and Wallet: changes by the migration tool and from the wallet pass.
        Pos = POS,
        Api = API,
        DaldeZaWeb = UI,
        Rms = RmsExchange,
        MigrationTool = 6,
        Wallet = 7
    }
}
