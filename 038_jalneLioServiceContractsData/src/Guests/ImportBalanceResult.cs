/*
 * Extends BaseImportResult with two guest counts and a not-finished flag, all required in both
 * formats.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data.Guests;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public class ImportBalanceResult : BaseImportResult
	{
		/// <summary>
		/// Tags 1 to 3 number this class's own members; inherited members follow BaseImportResult's
		/// contract.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public int AmountOfGuestsIncludedInProgram { get; set; }
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public int AmountOfGuestsWithUpdatedBalance { get; set; }
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public bool ImportIsNotFinished { get; set; }
	}
}
