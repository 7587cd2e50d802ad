/*
 * Returns pending server commands plus sync settings. It is marked for both data contract and
 * MessagePack serialization. DataContract matches members by name and MessagePack by the integer
 * keys, so both must stay stable to keep old peers compatible.
 */
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    [DataContract(Name = "serverCommandsResponse")]
    [MessagePackObject]
    public class ServerCommandsResponse
    {
        /// <summary>
        /// Left parameterless for the serializers.
        /// </summary>
        public ServerCommandsResponse()
        {
        }

        /// <summary>
        /// The constructor does not set ResyncIntervalInSeconds, so that value stays 0 unless it is
        /// assigned afterwards.
        /// </summary>
        public ServerCommandsResponse(
            System.Collections.Generic.IList<ServerCommand> сommands,
            bool isLastVersion,
            string bizDomainToSync,
            int bizPortToSync,
            bool isHttpSyncPermitted)
        {
            Commands = сommands;
            IsLastVersion = isLastVersion;
            BizDomainToSync = bizDomainToSync;
            BizPortToSync = bizPortToSync;
            IsHttpSyncPermitted = isHttpSyncPermitted;
        }

        /// <summary>
        /// Key numbers are positional for MessagePack, so reordering or reusing one changes how
        /// existing payloads are read.
        /// </summary>
        [Key(0)]
        [DataMember(Name = "isLastVersion", IsRequired = true)]
        public bool IsLastVersion { get; protected set; }

        /// <summary>
        /// Required, so a response without a commands member fails data contract deserialization.
        /// </summary>
        [Key(1)]
        [DataMember(Name = "commands", IsRequired = true)]
        public System.Collections.Generic.IList<ServerCommand> Commands { get; set; }

        [Key(2)]
        [DataMember(Name = "bizPortToSync", IsRequired = false)]
        public int BizPortToSync { get; protected set; }

        [Key(3)]
        [DataMember(Name = "bizDomainToSync", IsRequired = false)]
        public string BizDomainToSync { get; protected set; }

        [Key(4)]
        [DataMember(Name = "isHttpSyncPermitted", IsRequired = false)]
        public bool IsHttpSyncPermitted { get; protected set; }

        /// <summary>
        /// Has a public setter, unlike the other settings, because the constructor does not fill
        /// it.
        /// </summary>
        [Key(5)]
        [DataMember(Name = "resyncIntervalInSeconds", IsRequired = false)]
        public int ResyncIntervalInSeconds { get; set; }
    }
}
