/*
 * Wraps a list of server commands for data contract serialization. The protected constructor
 * serves serializers and subclasses, and the public one stores the given list reference without
 * copying it or checking it for null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

namespace Quarimex.Server.Contracts.Data.Synchronize.MainToPos
{
	[DataContract(Name = "commandsRequest")]
	public class CommandsRequest
	{
		protected CommandsRequest()
		{
		}

		public CommandsRequest(IList<ServerCommand> commands)
		{
			Commands = commands;
		}

		[DataMember(Name = "commands", IsRequired = true)]
		public IList<ServerCommand> Commands { get; set; }
	}
}
