/*
 * Request for server commands that identifies the POS by its id, session ids, machine name,
 * assembly version and contracts version. It reports two exchange histories, one for sync and one
 * for fetching commands. It also carries the highest command revision already known.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

using System;
using System.Runtime.Serialization;

using MessagePack;

using Versioning;

[DataContract(Name = "serverCommandsRequest")]
[MessagePackObject]
public class ServerCommandsRequest : BaseCorrelationIdRequest
{
	/// <summary>
	/// Serves deserializers and leaves this class's members at their defaults: for example, PosId
	/// is Guid.Empty and KnownCommandsRevision is 0.
	/// </summary>
	public ServerCommandsRequest() { }

	/// <summary>
	/// Each construction draws a new random CorrelationId, so two requests built from identical
	/// arguments still differ.
	/// </summary>
	public ServerCommandsRequest(GlobalContractsVersion contractsVersion, Guid posId, Guid? lastConfirmedSessionId, Guid sessionId,
		string machineName, string assemblyVersion, PosExchangeInfo syncExchangeInfo, PosExchangeInfo getCommandsExchangeInfo,
		long knownCommandsRevision)
	{
		ClientContractsVersion = contractsVersion;
		PosId = posId;
		LastConfirmedSessionId = lastConfirmedSessionId;
		SessionId = sessionId;
		MachineName = machineName;
		AssemblyVersion = assemblyVersion;
		SyncExchangeInfo = syncExchangeInfo;
		GetCommandsExchangeInfo = getCommandsExchangeInfo;
		CorrelationId = Guid.NewGuid();
		KnownCommandsRevision = knownCommandsRevision;
	}

	[DataMember(Name = "posId", IsRequired = false)]
	[Key(0)]
	public Guid PosId { get; protected set; }

	[DataMember(Name = "lastConfirmedSessionId", IsRequired = false)]
	[Key(1)]
	public Guid? LastConfirmedSessionId { get; protected set; }

	[DataMember(Name = "sessionId", IsRequired = false)]
	[Key(2)]
	public Guid SessionId { get; protected set; }

	/// <summary>
	/// Machine name, assembly version, both exchange infos and contracts version are all
	/// IsRequired, so DataContractSerializer rejects a payload that is missing any of them.
	/// </summary>
	[DataMember(Name = "machineName", IsRequired = true)]
	[Key(3)]
	public string MachineName { get; set; }

	[DataMember(Name = "assemblyVersion", IsRequired = true)]
	[Key(4)]
	public string AssemblyVersion { get; set; }

	[DataMember(Name = "syncExchangeInfo", IsRequired = true)]
	[Key(5)]
	public PosExchangeInfo SyncExchangeInfo { get; set; }

	[DataMember(Name = "getCommandsExchangeInfo", IsRequired = true)]
	[Key(6)]
	public PosExchangeInfo GetCommandsExchangeInfo { get; set; }

	[DataMember(IsRequired = true, Name = "contractsVersion")]
	[Key(7)]
	public GlobalContractsVersion ClientContractsVersion { get; set; }

	[DataMember(Name = "knownCommandsRevision", IsRequired = false)]
	[Key(8)]
	public long KnownCommandsRevision { get; set; }

	/// <summary>
	/// IgnoreMember keeps the correlation id out of the MessagePack key sequence 0 to 8.
	/// </summary>
	[IgnoreMember]
	public override Guid CorrelationId { get; protected set; }
}
