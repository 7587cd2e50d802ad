/*
 * Wraps the single value a reset command needs, the reset type, which must be present when
 * deserialized.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters
{
	[DataContract(Name = "resetExchangeStateParameters")]
	public sealed class ResetExchangeStateParameters : CommandParameters
	{
		public ResetExchangeStateParameters(ResetExchangeStateType resetType)
		{
			ResetType = resetType;
		}

		#region Properties

		// Тип сброса состояния обмена.
		[DataMember(Name = "resetType", IsRequired = true)]
		public ResetExchangeStateType ResetType { get; set; }
		#endregion
	}
}
