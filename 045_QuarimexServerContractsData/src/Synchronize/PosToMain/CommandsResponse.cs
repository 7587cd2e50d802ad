/*
 * Shapes the reply sent back for a server command. The abstract base holds an error flag and text.
 * The concrete class can only be built through its static factories, which fill logs, a database
 * upload, or error details.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.PosToMain
{
	[DataContract]
	public abstract class BaseCommandsResponse
	{
		#region ctor

		protected BaseCommandsResponse()
		{
			// Sets the flag explicitly; the factories other than CreateError leave it false.
			IsError = false;
		}

		#endregion

		#region Properties

		[DataMember(Name = "isError")]
		public bool IsError { get; set; }

		[DataMember(Name = "errorText")]
		public string ErrorText { get; set; }

		#endregion
	}

	[DataContract(Name = "commandsResponse")]
	public class CommandsResponse : BaseCommandsResponse
	{
		#region ctor

		/// <summary>
		/// Being private, this constructor leaves the Create and CreateError factories as the only
		/// way other code can build a response.
		/// </summary>
		private CommandsResponse() {}

		#endregion

		#region Properties

		[DataMember(Name = "logs", IsRequired = false)]
		public UploadedLogs Logs { get; set; }

		[DataMember(Name = "database", IsRequired = false)]
		public UploadedDatabase Database { get; set; }

		[DataMember(Name = "errorType", IsRequired = false)]
		public CommandsErrorType ErrorType { get; set; }

		#endregion

		public static CommandsResponse Create()
		{
			return new CommandsResponse();
		}

		public static CommandsResponse Create(UploadedLogs logs)
		{
			return new CommandsResponse
			{
				Logs = logs
			};
		}

		public static CommandsResponse Create(UploadedDatabase database)
		{
			return new CommandsResponse
			{
				Database = database
			};
		}

		/// <summary>
		/// Sets IsError to true together with the text. When no error type is passed, the type
		/// falls back to Unknown.
		/// </summary>
		public static CommandsResponse CreateError(
			string errorText,
			CommandsErrorType errorType = CommandsErrorType.Unknown)
		{
			return new CommandsResponse
			{
				ErrorText = errorText,
				IsError = true,
				ErrorType = errorType
			};
		}

		#region Subtypes

		/// <summary>
		/// Unknown is the first member and so the default value, which the non-error factories
		/// leave in ErrorType.
		/// </summary>
		public enum CommandsErrorType
		{
			Unknown,
			NoPosAwaitingCommands
		}

		#endregion
	}
}
