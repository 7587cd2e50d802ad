/*
 * Answer a POS sends back for server commands, built only through its factory methods because the
 * constructor is private. It can be an empty success, a success carrying uploaded logs or database
 * paths, or an error with text and type.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract(Name = "commandsResponse")]
	public class CommandsResponse : BaseCommandsResponse
	{
		public enum CommandsErrorType
		{
			Unknown = 0,
			NoPosAwaitingCommands = 1,
		}

		[DataMember(Name = "logs", IsRequired = false)]
		public UploadedLogs Logs { get; set; }

		[DataMember(Name = "database", IsRequired = false)]
		public UploadedDatabase Database { get; set; }

		[DataMember(Name = "errorType", IsRequired = false)]
		public CommandsErrorType ErrorType { get; set; }

		CommandsResponse()
		{
		}

		public static CommandsResponse Create()
		{
			return new CommandsResponse();
		}

		public static CommandsResponse Create(UploadedLogs logs)
		{
			return new CommandsResponse { Logs = logs };
		}

		public static CommandsResponse Create(UploadedDatabase database)
		{
			return new CommandsResponse { Database = database };
		}

		/// <summary>
		/// ErrorType defaults to Unknown (0), which is also the value success responses keep, so
		/// check IsError before reading it.
		/// </summary>
		public static CommandsResponse CreateError(string errorText, CommandsErrorType errorType = CommandsErrorType.Unknown)
		{
			return new CommandsResponse
			{
				ErrorText = errorText,
				IsError = true,
				ErrorType = errorType
			};
		}
	}
}
