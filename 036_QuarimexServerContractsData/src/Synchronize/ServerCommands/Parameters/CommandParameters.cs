/*
 * Abstract, memberless base type for the parameter payload of a server command.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;

using System.Runtime.Serialization;

/// <summary>
/// DataContractSerializer resolves only the subclasses listed here, so each new subclass needs its
/// own KnownType entry.
/// </summary>
[DataContract]
[KnownType(typeof(EmptyParameters))]
[KnownType(typeof(UploadLogsParameters))]
[KnownType(typeof(ConfigureSentryParameters))]
[KnownType(typeof(UpdateVersionParameters))]
[KnownType(typeof(ResetExchangeStateParameters))]
[KnownType(typeof(UploadDatabaseParameters))]
[KnownType(typeof(PosSettingsParameters))]
public abstract class CommandParameters
{
	protected CommandParameters() {}
}
