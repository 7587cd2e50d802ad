/*
 * Server reply to a commands request. It holds the command list, whether the client runs the
 * latest version, the domain and port to sync against, whether HTTP sync is permitted, and a
 * resync interval.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

using System.Collections.Generic;
using System.Runtime.Serialization;

using MessagePack;

[DataContract(Name = "serverCommandsResponse")]
[MessagePackObject]
public class ServerCommandsResponse
{
	public ServerCommandsResponse() {}

	/// <summary>
	/// The constructor leaves ResyncIntervalInSeconds at 0, so it must be assigned separately
	/// through its public setter.
	/// </summary>
	public ServerCommandsResponse(IList<ServerCommand> сommands, bool isLastVersion, string bizDomainToSync, int bizPortToSync, bool isHttpSyncPermitted)
	{
		Commands = сommands;
		IsLastVersion = isLastVersion;
		BizDomainToSync = bizDomainToSync;
		BizPortToSync = bizPortToSync;
		IsHttpSyncPermitted = isHttpSyncPermitted;
	}

	[DataMember(Name = "isLastVersion", IsRequired = true)]
	[Key(0)]
	public bool IsLastVersion { get; protected set; }

	[DataMember(Name = "commands", IsRequired = true)]
	[Key(1)]
	public IList<ServerCommand> Commands { get; set; }

	/// <summary>
	/// BizPortToSync and BizDomainToSync are optional on the wire and decode as 0 and null when
	/// absent.
	/// </summary>
	[DataMember(Name = "bizPortToSync", IsRequired = false)]
	[Key(2)]
	public int BizPortToSync { get; protected set; }

	[DataMember(Name = "bizDomainToSync", IsRequired = false)]
	[Key(3)]
	public string BizDomainToSync { get; protected set; }

	[DataMember(Name = "isHttpSyncPermitted", IsRequired = false)]
	[Key(4)]
	public bool IsHttpSyncPermitted { get; protected set; }

	[DataMember(Name = "resyncIntervalInSeconds", IsRequired = false)]
	[Key(5)]
	public int ResyncIntervalInSeconds { get; set; }
}
