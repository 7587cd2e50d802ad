/*
 * Wraps the list of server commands sent from the main server to a POS for DataContract
 * serialization.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;

namespace Quarimex.Server.Contracts.Data.Synchronize.MainToPos
{
	[DataContract(Name = "commandsRequest")]
	public class CommandsRequest
	{
		/// <summary>
		/// For serialization/deserialization only
		/// </summary>
		protected CommandsRequest()
		{
		}

		/// <summary>
		/// Stores the given list itself, without copying, so later changes by the caller show
		/// through Commands.
		/// </summary>
		public CommandsRequest(IList<ServerCommand> commands)
		{
			Commands = commands;
		}

		/// <summary>
		/// Команды для позового обработчика
		/// </summary>
		[DataMember(Name="commands", IsRequired=true)]
		public IList<ServerCommand> Commands { get; set; }
	}
}
