/*
 * Carries what an update command needs: an installer link, its signature, command-line arguments
 * and a queue name for the reply.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "updateVersionParameters")]
	public sealed class UpdateVersionParameters : CommandParameters
	{
		/// <summary>
		/// The constructor takes the signature before the command-line arguments, which is a
		/// different order from the property declarations below. Callers must therefore match
		/// arguments by position, not by the order the properties appear in.
		/// </summary>
		public UpdateVersionParameters(string installerDownloadLink, string installerSignature, string commandLineParameters, string responseQueue)
		{
			InstallerDownloadLink = installerDownloadLink;
			InstallerSignature = installerSignature;
			CommandLineParameters = commandLineParameters;
			ResponseQueue = responseQueue;
		}

		#region Properties

		// Ссылка на установщик
		[DataMember(Name = "installerDownloadLink")]
		public string InstallerDownloadLink { get; set; }

		// Аргументы командной строки
		[DataMember(Name = "commandLineParameters")]
		public string CommandLineParameters { get; set; }

		// Подпись установщика
		[DataMember(Name = "installerSignature")]
		public string InstallerSignature { get; set; }

		/// <summary>
		/// Очередь для отправки ответа на выполнение команды.
		/// </summary>
		[DataMember(Name = "responseQueue")]
		public string ResponseQueue { get; set; }

		#endregion
	}
}
