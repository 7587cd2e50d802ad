/*
 * Wire form of one server command: a type name, a message, a parameter payload and an optional
 * revision. DataContract serialization sends the payload as a typed object, while MessagePack
 * sends it as JSON text through CommandParametersJson.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

using System.Diagnostics;
using System.Runtime.Serialization;

using jalneLio.Common;

using MessagePack;

using Parameters;

[DataContract(Name = "serverCommand")]
[DebuggerDisplay("{" + nameof(Type) + "}")]
[MessagePackObject]
public class ServerCommand
{
	// only for deserialization
	public ServerCommand() {}

	public ServerCommand(ServerCommandType type, string message)
	{
		// The enum is stored by its name, so renaming an enum member changes the value sent.
		Type = type.ToString();
		Message = message;
		// Defaulting to EmptyParameters gives the CommandParametersJson getter an object to
		// serialize.
		CommandParameters = new EmptyParameters();
	}

	public ServerCommand(ServerCommandType type, string message, CommandParameters commandParameters, long? revision = null)
	{
		Type = type.ToString();
		Message = message;
		CommandParameters = commandParameters;
		Revision = revision;
	}

	[DataMember(Name = "type", IsRequired = true)]
	[Key(0)]
	public string Type { get; set; }

	[DataMember(Name = "message", IsRequired = true)]
	[Key(1)]
	public string Message { get; set; }

	[DataMember(Name = "commandParameters", IsRequired = false)]
	[IgnoreMember]
	public CommandParameters CommandParameters { get; set; }

	[Key(2)]
	public string CommandParametersJson
	{
		// A stored string wins. After MessagePack deserialization it is the only form present,
		// because CommandParameters is ignored there and stays null.
		get => commandParametersJson ?? CommandParameters.ToJson();
		set => commandParametersJson = value;
	}

	[DataMember(Name = "revision")]
	[Key(3)]
	public long? Revision { get; set; }

	[IgnoreMember]
	private string commandParametersJson;
}
