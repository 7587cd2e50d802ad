/*
 * Defines the data passed along with server synchronization commands: exchange status reports,
 * RabbitMQ credential reports, RabbitMQ credential sets and the ServerCommand envelope. A
 * ServerCommand stores its command type as the enum member's name, plus a message, optional
 * parameters and an optional revision. Data-contract serializers see the CommandParameters object
 * directly. MessagePack skips that object and carries CommandParametersJson instead, which is
 * either a string set explicitly or JSON built on demand from CommandParameters. The other classes
 * only hold data, and their protected setters mean values arrive through constructors or
 * serializers.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using jalneLio.Common;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands
{
    /// <summary>
    /// Reports when exchanges last ran, last succeeded and last failed. Every member is optional,
    /// so any of the three times or the error message may be null.
    /// </summary>
    [DataContract(Name = "posExhangeInfo")]
    [MessagePack.MessagePackObject]
    public class PosExchangeInfo
    {
        /// <summary>
        /// Parameterless constructor for serializers; it leaves every time and the message null.
        /// </summary>
        public PosExchangeInfo()
        {
        }

        public PosExchangeInfo(DateTime? lastExchangeTime, DateTime? lastSuccessExchangeTime,
            DateTime? lastErrorExchangeTime, String lastErrorExchangeMessage)
        {
            LastExchangeTime = lastExchangeTime;
            LastSuccessExchangeTime = lastSuccessExchangeTime;
            LastErrorExchangeTime = lastErrorExchangeTime;
            LastErrorExchangeMessage = lastErrorExchangeMessage;
        }

        [DataMember(Name = "lastExchangeTime", IsRequired = false)]
        [MessagePack.Key(0)]
        public DateTime? LastExchangeTime { get; protected set; }

        [DataMember(Name = "lastSuccessExchangeTime", IsRequired = false)]
        [MessagePack.Key(1)]
        public DateTime? LastSuccessExchangeTime { get; protected set; }


        [DataMember(Name = "lastErrorExchangeTime", IsRequired = false)]
        [MessagePack.Key(2)]
        public DateTime? LastErrorExchangeTime { get; protected set; }

        [DataMember(Name = "lastErrorExchangeMessage", IsRequired = false)]
        [MessagePack.Key(3)]
        public String LastErrorExchangeMessage { get; protected set; }
    }

    
    /// <summary>
    /// Reports the result of applying a RabbitMQ credential. In the data contract only Reason may
    /// be absent.
    /// </summary>
    [MessagePack.MessagePackObject]
    [DataContract(Name = "rabbitMqCredentialReport")]
    public class RabbitMqCredentialReport
    {
        public RabbitMqCredentialReport()
        {
        }

        public RabbitMqCredentialReport(Guid credentialId, DateTimeOffset appliedAt,
            RabbitMqCredentialReportState state, String reason)
        {
            CredentialId = credentialId;
            AppliedAt = appliedAt;
            State = state;
            Reason = reason;
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "credentialId", IsRequired = true)]
        public Guid CredentialId { get; protected set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "appliedAt", IsRequired = true)]
        public DateTimeOffset AppliedAt { get; protected set; }

        [MessagePack.Key(2)]
        [DataMember(Name = "state", IsRequired = true)]
        public RabbitMqCredentialReportState State { get; protected set; }

        [MessagePack.Key(3)]
        [DataMember(Name = "reason", IsRequired = false)]
        public String Reason { get; protected set; }
    }

    /// <summary>
    /// Connection parameters for RabbitMQ, passed as command parameters. This class carries
    /// data-contract attributes only.
    /// </summary>
    [DataContract(Name = "rabbitMqCredentialSet")]
    public class RabbitMqCredentialSet : CommandParameters
    {
        public RabbitMqCredentialSet()
        {
        }

        public RabbitMqCredentialSet(Guid credentialId, Int32 generation, String protocol, String host, Int32 port,
            String login, String password, DateTimeOffset expiresAt)
        {
            CredentialId = credentialId;
            Generation = generation;
            Protocol = protocol;
            Host = host;
            Port = port;
            Login = login;
            Password = password;
            ExpiresAt = expiresAt;
        }
        
        /// <summary>
        /// Builds an error result with only Error set. CredentialId stays Guid.Empty, Generation
        /// and Port stay 0, and the other strings stay null.
        /// </summary>
        public RabbitMqCredentialSet(String error) => Error = error;

        [DataMember(Name = "error", IsRequired = false)]
        public String Error { get; protected set; }

        [DataMember(Name = "credentialId", IsRequired = true)]
        public Guid CredentialId { get; protected set; }

        [DataMember(Name = "generation", IsRequired = true)]
        public Int32 Generation { get; protected set; }

        [DataMember(Name = "protocol", IsRequired = true)]
        public String Protocol { get; protected set; }

        [DataMember(Name = "host", IsRequired = true)]
        public String Host { get; protected set; }

        [DataMember(Name = "port", IsRequired = true)]
        public Int32 Port { get; protected set; }

        [DataMember(Name = "login", IsRequired = true)]
        public String Login { get; protected set; }

        [DataMember(Name = "password", IsRequired = true)]
        public String Password { get; protected set; }

        [DataMember(Name = "expiresAt", IsRequired = true)]
        public DateTimeOffset ExpiresAt { get; protected set; }
    }

    [MessagePack.MessagePackObject]
    [DataContract(Name = "serverCommand")]
    [DebuggerDisplay("{Type}")]
    public class ServerCommand
    {
        /// <summary>
        /// Holds a JSON form of the parameters that was assigned explicitly. It stays null until
        /// the CommandParametersJson setter runs, for example during MessagePack deserialization.
        /// </summary>
        [MessagePack.IgnoreMember]
        private string commandParametersJson;

        public ServerCommand()
        {
        }
        
        /// <summary>
        /// Commands without parameters get an EmptyParameters instance, so CommandParameters is set
        /// and CommandParametersJson can be built from it.
        /// </summary>
        public ServerCommand(ServerCommandType type, string message)
        {
            // Stores the enum member's name as text, so the wire carries a string rather than the
            // numeric enum value.
            Type = type.ToString();
            Message = message;
            CommandParameters = new EmptyParameters();
        }

        /// <summary>
        /// revision defaults to null, which leaves Revision unset.
        /// </summary>
        public ServerCommand(ServerCommandType type, string message, CommandParameters commandParameters, long? revision = default(long?))
        {
            Type = type.ToString();
            Message = message;
            CommandParameters = commandParameters;
            Revision = revision;
        }

        [DataMember(Name = "type", IsRequired = true)]
        [MessagePack.Key(0)]
        public string Type { get; set; }

        [DataMember(Name = "message", IsRequired = true)]
        [MessagePack.Key(1)]
        public string Message { get; set; }

        /// <summary>
        /// Ignored by MessagePack, which carries the parameters through CommandParametersJson at
        /// key 2 instead.
        /// </summary>
        [DataMember(Name = "commandParameters", IsRequired = false)]
        [MessagePack.IgnoreMember]
        public CommandParameters CommandParameters { get; set; }

        [MessagePack.Key(2)] 
        public string CommandParametersJson
        {
            // An assigned string takes priority; otherwise JSON is produced from CommandParameters
            // on every read. After MessagePack deserialization only the string is restored, and
            // CommandParameters keeps its default null.
            get => commandParametersJson ?? CommandParameters.ToJson();
            set => commandParametersJson = value;
        }

        /// <summary>
        /// Optional in the data contract because IsRequired is left at its default of false.
        /// </summary>
        [DataMember(Name = "revision")]
        [MessagePack.Key(3)]
        public long? Revision { get; set; }
    }
}
