/*
 * Records the times of the last exchange, the last success and the last error, plus that error's
 * message. ServerCommandsRequest carries two of these.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

using System;
using System.Runtime.Serialization;
using MessagePack;

[DataContract(Name = "posExhangeInfo")]
[MessagePackObject]
public class PosExchangeInfo
{
	/// <summary>
	/// Lets deserializers create an instance and then fill the protected setters.
	/// </summary>
	public PosExchangeInfo() { }

	public PosExchangeInfo(DateTime? lastExchangeTime, DateTime? lastSuccessExchangeTime, DateTime? lastErrorExchangeTime, string lastErrorExchangeMessage)
	{
		LastExchangeTime = lastExchangeTime;
		LastSuccessExchangeTime = lastSuccessExchangeTime;
		LastErrorExchangeTime = lastErrorExchangeTime;
		LastErrorExchangeMessage = lastErrorExchangeMessage;
	}

	/// <summary>
	/// MessagePack matches members by their integer Key, so changing these indices breaks payloads
	/// written with the old ones. IsRequired = false lets a missing field stay null.
	/// </summary>
	[DataMember(Name = "lastExchangeTime", IsRequired = false)]
	[Key(0)]
	public DateTime? LastExchangeTime { get; protected set; }

	[DataMember(Name = "lastSuccessExchangeTime", IsRequired = false)]
	[Key(1)]
	public DateTime? LastSuccessExchangeTime { get; protected set; }

	[DataMember(Name = "lastErrorExchangeTime", IsRequired = false)]
	[Key(2)]
	public DateTime? LastErrorExchangeTime { get; protected set; }

	[DataMember(Name = "lastErrorExchangeMessage", IsRequired = false)]
	[Key(3)]
	public string LastErrorExchangeMessage { get; protected set; }
}
