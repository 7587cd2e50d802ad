/*
 * Carries four strings for a version update command: the installer location, its signature,
 * installer command-line parameters and a response queue name.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Runtime.Serialization;

[DataContract(Name = "updateVersionParameters")]
public sealed class UpdateVersionParameters : CommandParameters
{
	public UpdateVersionParameters(string installerDownloadLink, string installerSignature,
		string commandLineParameters, string responseQueue)
	{
		InstallerDownloadLink = installerDownloadLink;
		InstallerSignature = installerSignature;
		CommandLineParameters = commandLineParameters;
		ResponseQueue = responseQueue;
	}

	/// <summary>
	/// Without an explicit Order, DataContractSerializer writes these members alphabetically, so
	/// reordering the declarations leaves the wire format unchanged.
	/// </summary>
	[DataMember(Name = "installerDownloadLink")]
	public string InstallerDownloadLink { get; set; }

	[DataMember(Name = "commandLineParameters")]
	public string CommandLineParameters { get; set; }

	[DataMember(Name = "installerSignature")]
	public string InstallerSignature { get; set; }

	[DataMember(Name = "responseQueue")]
	public string ResponseQueue { get; set; }
}
