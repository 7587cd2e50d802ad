/*
 * Data-free parameter payload that ServerCommand's two-argument constructor assigns by default.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Runtime.Serialization;

[DataContract(Name = "emptyParameters")]
public class EmptyParameters : CommandParameters
{
	public EmptyParameters() {}
}
