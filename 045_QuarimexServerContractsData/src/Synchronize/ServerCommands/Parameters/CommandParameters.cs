/*
 * Acts as the abstract base for command parameter types. The KnownType list tells the data
 * contract serializer which concrete types may stand in for this base, so a new parameter class
 * must be listed here to be deserialized.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract]
	[KnownType(typeof(EmptyParameters))]
	[KnownType(typeof(UploadLogsParameters))]
	[KnownType(typeof(ConfigureSentryParameters))]
	[KnownType(typeof(UpdateVersionParameters))]
	[KnownType(typeof(ResetExchangeStateParameters))]
	[KnownType(typeof(UploadDatabaseParameters))]
	[KnownType(typeof(PosSettingsParameters))]
	[KnownType(typeof(RabbitMqCredentialSet))]
	[KnownType(typeof(SetDirectReplyParameters))]
	public abstract class CommandParameters
	{
		#region ctor

		protected CommandParameters()
		{
		}
		#endregion
	}
}
