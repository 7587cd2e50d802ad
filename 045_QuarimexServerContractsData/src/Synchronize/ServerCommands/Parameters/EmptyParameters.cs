/*
 * Fills the parameter slot for commands that take no arguments.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "emptyParameters")]
	public class EmptyParameters : CommandParameters
	{
	}
}
