using System;
using System.Runtime.Serialization;
using MessagePack;
using Quarimex.Server.Contracts.Versioning;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    /// <summary>
    /// Request a point-of-sale server sends to ask for pending commands and report its state. Key
    /// indexes and DataMember names are the wire contract, so renumbering or renaming them breaks
    /// peers still built against the old layout.
    /// </summary>
    [DataContract(Name = "serverCommandsRequest")]
    [MessagePackObject]
    public class ServerCommandsRequest : BaseCorrelationIdRequest
    {
        /// <summary>
        /// Constructor for serializer.
        /// </summary>
        public ServerCommandsRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="contractsVersion">Version of contracts presented in this assembly.</param>
        /// <param name="posId">Pos id.</param>
        /// <param name="lastConfirmedSessionId">Last session Id, witch was successfully send to main.</param>
        /// <param name="sessionId">Session id.</param>
        /// <param name="machineName">Machine name.</param>
        /// <param name="assemblyVersion">Assembly version.</param>
        /// <param name="syncExchangeInfo">State of exchange of pos sync operation of PosToMain side.</param>
        /// <param name="getCommandsExchangeInfo">State of exchange of pos get commands operation of PosToMain side.</param>
        /// <param name="knownCommandsRevision">Revision of the pos server commands known.</param>
        public ServerCommandsRequest(
            GlobalContractsVersion contractsVersion,
            Guid posId,
            Guid? lastConfirmedSessionId,
            Guid sessionId,
            string machineName,
            string assemblyVersion,
            PosExchangeInfo syncExchangeInfo,
            PosExchangeInfo getCommandsExchangeInfo,
            long knownCommandsRevision)
        {
            // The stored contracts version is the one passed in by the caller, not one read from
            // this assembly.
            ClientContractsVersion = contractsVersion;
            PosId = posId;
            LastConfirmedSessionId = lastConfirmedSessionId;
            SessionId = sessionId;
            MachineName = machineName;
            AssemblyVersion = assemblyVersion;
            SyncExchangeInfo = syncExchangeInfo;
            GetCommandsExchangeInfo = getCommandsExchangeInfo;
            // Every constructed request gets a fresh correlation id, so two requests built with
            // identical arguments still differ by this value.
            CorrelationId = Guid.NewGuid();
            KnownCommandsRevision = knownCommandsRevision;
        }

        /// <summary>
        /// Pos id.
        /// </summary>
        [Key(0)]
        [DataMember(Name = "posId", IsRequired = false)]
        public Guid PosId { get; protected set; }

        /// <summary>
        /// Last session id, witch was successfully send to main.
        /// </summary>
        [Key(1)]
        [DataMember(Name = "lastConfirmedSessionId", IsRequired = false)]
        public Guid? LastConfirmedSessionId { get; protected set; }

        /// <summary>
        /// ID of the current pos server session.
        /// </summary>
        [Key(2)]
        [DataMember(Name = "sessionId", IsRequired = false)]
        public Guid SessionId { get; protected set; }

        /// <summary>
        /// Name of the machine, where pos server is installed.
        /// </summary>
        [Key(3)]
        [DataMember(Name = "machineName", IsRequired = true)]
        public string MachineName { get; set; }

        /// <summary>
        /// Assembly version.
        /// </summary>
        [Key(4)]
        [DataMember(Name = "assemblyVersion", IsRequired = true)]
        public string AssemblyVersion { get; set; }

        /// <summary>
        /// State of exchange of pos sync operation of PosToMain side.
        /// </summary>
        [Key(5)]
        [DataMember(Name = "syncExchangeInfo", IsRequired = true)]
        public PosExchangeInfo SyncExchangeInfo { get; set; }

        /// <summary>
        /// State of exchange of pos get_commands operation of PosToMain side.
        /// </summary>
        [Key(6)]
        [DataMember(Name = "getCommandsExchangeInfo", IsRequired = true)]
        public PosExchangeInfo GetCommandsExchangeInfo { get; set; }

        /// <summary>
        /// Version of contracts used by this server.
        /// </summary>
        [Key(7)]
        [DataMember(Name = "contractsVersion", IsRequired = true)]
        public GlobalContractsVersion ClientContractsVersion { get; set; }

        /// <summary>
        /// Revision of the pos server commands known.
        /// </summary>
        [Key(8)]
        [DataMember(Name = "knownCommandsRevision", IsRequired = false)]
        public long KnownCommandsRevision { get; set; }

        /// <summary>
        /// RabbitMQ credential verification results from this POS server.
        /// </summary>
        [Key(9)]
        [DataMember(Name = "rabbitMqCredentialReport", IsRequired = false)]
        public RabbitMqCredentialReport RabbitMqCredentialReport { get; set; }

        /// <summary>
        /// Nullable so that "not reported" stays distinct from false; a peer that never sends key
        /// 10 leaves this null.
        /// </summary>
        [Key(10)]
        [DataMember(Name = "hasCloudCredentials", IsRequired = false)]
        public bool? HasCloudCredentials { get; set; }

        /// <summary>
        /// Nullable for the same reason as HasCloudCredentials: null means the sender did not
        /// report it.
        /// </summary>
        [Key(11)]
        [DataMember(Name = "hasPosExchange", IsRequired = false)]
        public bool? HasPosExchange { get; set; }

        #region Overrides of BaseRequest
        /// <inheritdoc />
        [IgnoreMember]
        public override Guid CorrelationId { get; protected set; }
        #endregion
    }
}
