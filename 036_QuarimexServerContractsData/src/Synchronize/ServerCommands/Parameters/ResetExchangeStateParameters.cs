/*
 * Carries one required enum naming which kind of exchange-state reset the command asks for.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Runtime.Serialization;

[DataContract(Name = "resetExchangeStateParameters")]
public sealed class ResetExchangeStateParameters : CommandParameters
{
	public ResetExchangeStateParameters(ResetExchangeStateType resetType)
	{
		ResetType = resetType;
	}

	/// <summary>
	/// IsRequired makes DataContractSerializer reject a payload that lacks resetType.
	/// </summary>
	[DataMember(Name = "resetType", IsRequired = true)]
	public ResetExchangeStateType ResetType { get; set; }
}
